/*
 * Deactivates and then reactivates its object, so its components run OnDisable and OnEnable again.
 */
using UnityEngine;

public class UIAdvancedLayoutGroup : MonoBehaviour
{
    public void RebuildLayout()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
}

/*
 * Resets the user's saved progress through UserDataController when invoked.
 */
using UnityEngine;

public class UIResetProgressButton : MonoBehaviour
{
    public void ResetUserProgress()
    {
        UserDataController.Instance.ResetProgress();
    }
}

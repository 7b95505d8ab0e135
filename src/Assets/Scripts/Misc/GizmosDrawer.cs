/*
 * Draws a filled sphere of the set color and radius at this object's position whenever Unity draws
 * scene gizmos.
 */
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public class GizmosDrawer : MonoBehaviour
    {
        public Color GizmosColor = Color.white;
        public float GizmosRadius = 1;

        void OnDrawGizmos()
        {
            Gizmos.color = GizmosColor;
            Gizmos.DrawSphere(transform.position, GizmosRadius);
        }
    }
}

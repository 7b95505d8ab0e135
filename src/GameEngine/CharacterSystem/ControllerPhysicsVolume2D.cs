using UnityEngine;

namespace GameEngine.CharacterSystem
{
    /// <summary>
    /// Holds the settings a zone gives a character on entry. Nothing here applies them.
    /// </summary>
    public class ControllerPhysicsVolume2D : MonoBehaviour
    {
        /// the parameters to apply when the object enters this physics volume
        public ControllerParameters ControllerParameters;

        [Header("Force Modification on Entry")]
        /// whether forces should be reset upon entry
        public bool ResetForcesOnEntry;
        /// whether forces should be multiplied upon entry
        public bool MultiplyForcesOnEntry;
        /// the value by which forces should be multiplied on entry
        public Vector2 ForceMultiplierOnEntry = Vector2.zero;
    }
}

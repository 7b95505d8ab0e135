using UnityEngine;

namespace Assets.Scripts.Game.Environment
{
    /// <summary>
    /// A button placed in a level. ButtonDisabled marks it as out of use, as the boss area does
    /// once the boss is dead.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public bool ButtonDisabled;
    }
}

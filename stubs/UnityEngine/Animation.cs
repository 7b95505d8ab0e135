// Stand-in for the game engine (Unity): Animator (a parameter store), state-machine behaviours, Animation and clips; nothing is animated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public int nameHash => Animator.StringToHash(name);
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; set; }
    }

    // Parameters live by name hash. There is no controller asset here: setting a parameter by name declares it (with
    // the setter's type), so a scene declares its animator's parameters by setting them once; `parameters` lists them.
    // Setting an undeclared one by hash only warns. A trigger stays set (no state machine consumes it here).
    public class Animator : Behaviour
    {
        class Param { public string name; public AnimatorControllerParameterType type; public float f; public int i; public bool b; }
        readonly Dictionary<int, Param> _params = new Dictionary<int, Param>();
        public bool logWarnings = true;

        // CRC-32 of the UTF-8 bytes, so equal names give equal hashes in every run.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            return (int)~crc;
        }

        public AnimatorControllerParameter[] parameters => _params.Values
            .Select(p => new AnimatorControllerParameter { name = p.name, type = p.type }).ToArray();

        Param Get(string name, int hash, AnimatorControllerParameterType type)
        {
            if (!_params.TryGetValue(hash, out var p) && name != null) _params[hash] = p = new Param { name = name, type = type };
            return p;
        }
        Param Get(int hash, AnimatorControllerParameterType type)
        {
            var p = Get(null, hash, type);
            if (p == null && logWarnings) Debug.LogWarning($"Parameter '{hash}' does not exist.");
            return p;
        }

        public void SetTrigger(string name) => Get(name, StringToHash(name), AnimatorControllerParameterType.Trigger).b = true;
        public void SetTrigger(int id) { var p = Get(id, AnimatorControllerParameterType.Trigger); if (p != null) p.b = true; }
        public void SetBool(string name, bool value) => Get(name, StringToHash(name), AnimatorControllerParameterType.Bool).b = value;
        public void SetBool(int id, bool value) { var p = Get(id, AnimatorControllerParameterType.Bool); if (p != null) p.b = value; }
        public void SetInteger(string name, int value) => Get(name, StringToHash(name), AnimatorControllerParameterType.Int).i = value;
        public void SetInteger(int id, int value) { var p = Get(id, AnimatorControllerParameterType.Int); if (p != null) p.i = value; }
        public int GetInteger(string name) => Get(StringToHash(name), AnimatorControllerParameterType.Int)?.i ?? 0;
        public bool GetBool(string name) => Get(StringToHash(name), AnimatorControllerParameterType.Bool)?.b ?? false; // a trigger reads as set
        public float GetFloat(string name) => Get(StringToHash(name), AnimatorControllerParameterType.Float)?.f ?? 0f;
        public void SetFloat(string name, float value) => Get(name, StringToHash(name), AnimatorControllerParameterType.Float).f = value;
        public void SetFloat(int id, float value) { var p = Get(id, AnimatorControllerParameterType.Float); if (p != null) p.f = value; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    // Legacy animation: its clip plays once for the clip's length in engine time.
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        [NonSerialized] float _time;
        [field: NonSerialized] public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = clip != null; return isPlaying; }
        public void Stop() { isPlaying = false; _time = 0f; }
        public void Rewind() => _time = 0f;
        void Update() { if (isPlaying && clip != null && (_time += Time.deltaTime) >= clip.length) Stop(); }
    }
}

// Stand-in for Cinemachine: virtual cameras that follow a target and run their extensions' pipeline callbacks each frame; the brain places its camera at the live one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public static class CinemachineCore
    {
        public enum Stage { Body, Aim, Noise, Finalize }
    }

    public struct CameraState
    {
        public Vector3 RawPosition;
        public Vector3 PositionCorrection;
        public Vector3 FinalPosition => RawPosition + PositionCorrection;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SaveDuringPlayAttribute : Attribute { }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        internal static readonly List<CinemachineVirtualCameraBase> live = new List<CinemachineVirtualCameraBase>();
        static CinemachineVirtualCameraBase() { Host.WorldReset += live.Clear; }

        public Transform Follow;
        // The state of the last frame: the followed position plus the extensions' corrections.
        public CameraState State;

        void OnEnable() { live.Remove(this); live.Add(this); }
        void OnDisable() => live.Remove(this);

        // Each frame: follow the target in x and y, then give every enabled extension each stage with a fresh state.
        void LateUpdate()
        {
            var p = transform.position;
            if (Follow != null) { var f = Follow.position; p = new Vector3(f.x, f.y, p.z); }
            var state = new CameraState { RawPosition = p };
            var extensions = GetComponents<CinemachineExtension>();
            foreach (CinemachineCore.Stage stage in Enum.GetValues(typeof(CinemachineCore.Stage)))
                foreach (var ext in extensions)
                    if (ext.enabled) ext.InvokeCallback(this, stage, ref state, Time.deltaTime);
            transform.position = p;
            State = state;
        }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase { }

    public abstract class CinemachineExtension : MonoBehaviour
    {
        internal void InvokeCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
            => PostPipelineStageCallback(vcam, stage, ref state, deltaTime);
        protected abstract void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime);
    }

    // Keeps the camera position inside the bounding shape (its bounds box).
    public class CinemachineConfiner : CinemachineExtension
    {
        public Collider2D m_BoundingShape2D;

        protected override void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
        {
            if (stage != CinemachineCore.Stage.Body || m_BoundingShape2D == null) return;
            var b = m_BoundingShape2D.bounds;
            var p = state.FinalPosition;
            var clamped = new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), p.z);
            state.PositionCorrection += clamped - p;
        }
    }

    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineVirtualCameraBase ActiveVirtualCamera => live.Count > 0 ? live[live.Count - 1] : null;
        static List<CinemachineVirtualCameraBase> live => CinemachineVirtualCameraBase.live;

        void LateUpdate()
        {
            var cam = ActiveVirtualCamera;
            if (cam != null) transform.position = cam.State.FinalPosition;
        }
    }
}

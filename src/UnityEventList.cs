/*
 * Concrete serializable type for a reorderable array of UnityEvents.
 */
using System;
using UnityEngine.Events;
using GameEngine.Tools;

[Serializable]
public class UnityEventList : ReorderableArray<UnityEvent> {}

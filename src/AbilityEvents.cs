/*
 * Holds four inspector-wired UnityEvents that an ability raises at points in its lifecycle.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class AbilityEvents
{
    public UnityEvent AbilityStartEvent;
    public UnityEvent AbilityStopEvent;
    public UnityEvent AbilityUsedEvent;
    public UnityEvent AbilityStopUsedEvent;
}

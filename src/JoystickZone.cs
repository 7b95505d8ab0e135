/*
 * Turns a screen area into a floating joystick: a press moves the joystick to the touch point and
 * shows it, drags are forwarded, and a release is forwarded and then hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class JoystickZone : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    [SerializeField] private Joystick _joystic = null;
    
    public void OnDrag(PointerEventData eventData)
    {
        _joystic.OnDrag(eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _joystic.transform.position = eventData.position;
        _joystic.Hide(false);
        _joystic.OnPointerDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _joystic.OnPointerUp(eventData);
        _joystic.Hide(true);
    }

    private void Start()
    {
        // Hidden until the first touch.
        _joystic.Hide(true);
    }
}

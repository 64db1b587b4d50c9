/*
 * Turns a UI button into a hold-to-repeat control: Event is invoked on every frame while the
 * pointer is held down and the button is interactable, not once per click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;


[RequireComponent(typeof(Button))]
public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private Button _button;
    public UnityEvent Event;
    private bool _pressed;
    private bool Interactable
    {
        get { return _button.interactable; }
    }


    // Use this for initialization
    private void Start()
    {
        _button = GetComponent<Button>();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _pressed = false;
    }

    private void Update()
    {
        // If the button stops being interactable mid-press, the events pause, and they resume if
        // it becomes interactable again before release.
        if (_pressed && Interactable)
        {
            Event.Invoke();
        }
    }
}

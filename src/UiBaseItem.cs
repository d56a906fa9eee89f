/*
 * Base gaze item that turns selector calls into pointer enter, exit and click events on the
 * object's Selectable. The UI control then highlights and fires its own click handlers as if a
 * pointer had hit it. Start looks up the Selectable and disables the component if there is none.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class UiBaseItem : MonoBehaviour, IUiItem
{
    protected Selectable selectable;

    public virtual void OnClick()
    {
        // Checked because the selector calls these methods even before Start has run or after the
        // component is disabled.
        if (selectable != null)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(selectable.gameObject, data, ExecuteEvents.pointerClickHandler);
        }
    }

    public virtual void OnDeselect()
    {
        if (selectable != null)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(selectable.gameObject, data, ExecuteEvents.pointerExitHandler);
        }
    }

    public virtual void OnSelect()
    {
		if (selectable != null) {
						PointerEventData data = new PointerEventData (EventSystem.current);
						ExecuteEvents.Execute (selectable.gameObject, data, ExecuteEvents.pointerEnterHandler);
				}
    }

    protected virtual void Start()
    {
        selectable = GetComponent<Selectable>();

        if (selectable == null)
        {
            Debug.LogError("Selectable not found!");
            enabled = false;
        }
    }
    
   
}

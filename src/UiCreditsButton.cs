/*
 * Gaze button that, like UiBaseItem, forwards selector calls to its Selectable as pointer events,
 * but it starts unreachable. Start turns its collider off, and a coroutine turns it back on after
 * enableDelay seconds, so a raycast cannot hit it sooner.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System.Collections;

public class UiCreditsButton : MonoBehaviour, IUiItem
{
    protected Selectable selectable;
    private Collider _Collider;

	public float enableDelay = 0.2f;

	public virtual void OnClick()
	{
		PointerEventData data = new PointerEventData(EventSystem.current);
		ExecuteEvents.Execute(selectable.gameObject, data, ExecuteEvents.pointerClickHandler);
	}

	public virtual void OnDeselect()
	{
		if (selectable != null) {
			PointerEventData data = new PointerEventData(EventSystem.current);
			ExecuteEvents.Execute(selectable.gameObject, data, ExecuteEvents.pointerExitHandler);
		}
	}

	public virtual void OnSelect()
	{
	
		if (selectable != null) {
			PointerEventData data = new PointerEventData(EventSystem.current);
			ExecuteEvents.Execute(selectable.gameObject, data, ExecuteEvents.pointerEnterHandler);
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

        _Collider = GetComponent<Collider>();

        if (_Collider != null)
        {
            _Collider.enabled = false;
            StartCoroutine(COR_Delay());
        }

        // Clears any hover state at once; COR_Delay clears it again just before the collider comes
        // back.
        OnDeselect();
	}

    private IEnumerator COR_Delay()
    {
        // WaitForSeconds counts scaled time, so the 0.2 default stretches if the time scale is
        // lowered.
        yield return new WaitForSeconds(enableDelay);

        OnDeselect();

        _Collider.enabled = true;
    }
}

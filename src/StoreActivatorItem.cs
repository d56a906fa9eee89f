/*
 * Gaze-selectable item that opens the weapon store on click; selecting and deselecting only set
 * IsSelected.
 */
using UnityEngine;

public class StoreActivatorItem : MonoBehaviour, IUiItem
{
	public MeshRenderer meshRenderer;
	public Color selectedColor;

	private bool _IsSelected;

	public bool IsSelected
	{
		get
		{
			return _IsSelected;
		}
		private set
		{
			_IsSelected = value;
		}
	}

	public void OnSelect()
	{
		IsSelected = true;
	}

	public void OnDeselect()
	{
		IsSelected = false;
	}

	public void OnClick()
	{
		Singleton<GameSettings>.Instance.WeaponStore.EnableStore();
	}


    public void Start()
    {
    }
}

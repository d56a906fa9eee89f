/*
 * UI item whose click asks the extra pack controller to hand out its items, at most once per
 * instance. Select and deselect do nothing.
 */
using UnityEngine;

public class ExtraItemPackActivator : MonoBehaviour,IUiItem {
	bool itemsTaken;
	
	#region IUiItem implementation
	public void OnClick ()
	{
		if(!itemsTaken)
			{
		Singleton<GameSettings>.Instance.ExtraPackController.TakingItems();
		itemsTaken=true;
			}
	}
	public void OnSelect ()
	{
	}
	public void OnDeselect()
	{

	}
	#endregion
}

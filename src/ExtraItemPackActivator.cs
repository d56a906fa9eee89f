using UnityEngine;

public class ExtraItemPackActivator : MonoBehaviour,IUiItem {
	bool isEnable;
	
	#region IUiItem implementation
	public void OnClick ()
	{
		// Takes the items on the first click only; later clicks do nothing.
		if(!isEnable)
			{
		Singleton<GameSettings>.Instance.ExtraPackController.TakingItems();
		isEnable=true;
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

/*
 * Runs a confirm/back pop-up that is aimed at by gaze. ShowPopUp toggles it: the first call fades,
 * shows the canvas, pauses and pulls the main camera's far clip plane in to 1, and a second call
 * goes through OnDiscard. OnConfirm and OnDiscard both hide the canvas, unpause, restore the far
 * plane to 3700 and clear the showing flag. OnConfirm also asks GameController to close the game
 * menu and shows a full-screen ad. Update picks the item under the cameraObj ray and clicks it
 * when the interact button is pressed.
 */
using AlviLix.BasicApi;
using UnityEngine;

public class MenuPopUp : MonoBehaviour
{
	public GameObject canvas;
	public GameObject cameraObj;
	public GameObject popopUI;

	public UiBaseItem yesButton;
	public UiBaseItem noButton;

	public LayerMask layerMask;

	private IUiItem m_CurrentItem;
	/// <summary>
	/// This flag alone decides whether ShowPopUp opens or discards, so every close path has to
	/// reset it.
	/// </summary>
	private bool _IsPopUpShowing;

	public void ShowPopUp()
	{
		if(!_IsPopUpShowing)
		{
			Singleton<GameSettings>.Instance.FadeManager.DoFade(0.04f, false);
			canvas.SetActive(true);
			_IsPopUpShowing = true;

			Singleton<GameSettings>.Instance.mainCamera.GetComponent<Camera>().farClipPlane = 1;
			Singleton<PauseController>.Instance.Pause();

		}
		else
		{
			OnDiscard();
		}
	}

	public void OnConfirm()
	{
		canvas.SetActive(false);
		Singleton<GameController>.Instance.OpenGameMenu(false);
		AdsManager.Instance.ShowFullScreenAd(null);
		Singleton<PauseController>.Instance.Unpause();

		Singleton<GameSettings>.Instance.mainCamera.GetComponent<Camera>().farClipPlane = 3700f;
		_IsPopUpShowing = false;
	}

	public void OnDiscard()
	{
		Singleton<GameSettings>.Instance.FadeManager.DoFade(0.1f, true);
		canvas.SetActive(false);
		Singleton<PauseController>.Instance.Unpause();
		Singleton<GameSettings>.Instance.mainCamera.GetComponent<Camera>().farClipPlane = 3700f;
		_IsPopUpShowing = false;
	}

	public void Update()
	{
		RaycastHit hit;
		if (Physics.Raycast(cameraObj.transform.position, cameraObj.transform.forward, out hit, 100, layerMask))
		{
			if (hit.collider.gameObject.layer == LayerMask.NameToLayer("BackPopUp"))
			{
				GameObject obj = hit.collider.gameObject;

				IUiItem currentItem = obj.GetComponent<IUiItem>();
				if (currentItem == null)
				{
					currentItem = obj.GetComponentInParent<IUiItem>();
				}

				if (m_CurrentItem != null && m_CurrentItem != currentItem)
				{
					m_CurrentItem.OnDeselect();
				}

				if (currentItem != null)
				{
					currentItem.OnSelect();
					m_CurrentItem = currentItem;
				}
			}
			else if (m_CurrentItem != null)
			{
				m_CurrentItem.OnDeselect();
				m_CurrentItem = null;
			}
		}
		else if (m_CurrentItem != null)
		{
			m_CurrentItem.OnDeselect();
			m_CurrentItem = null;
		}

		if (Singleton<GameInput>.Instance.InteractButtonDown)
		{
			if (m_CurrentItem != null)
				m_CurrentItem.OnClick();
		}
	}
}

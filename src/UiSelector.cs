/*
 * Drives the gaze UI. Each frame it casts a ray up to 100 units along the main camera's forward
 * axis, filtered by layerMask, and treats hits on the "UI" layer as the aimed item. It finds the
 * item's IUiItem on the hit object or a parent, deselects the previous item when the target
 * changes and calls OnSelect on the new one every frame. It also reports on GameController whether
 * a UI hit exists. The interact button clicks the current item and plays uiSound.
 */
using UnityEngine;

public class UiSelector : MonoBehaviour
{
    public LayerMask layerMask;
    public GameObject uiSound;
    private IUiItem m_CurrentItem;

    private void Update()
    {
        GameObject cameraInstance = Singleton<GameSettings>.Instance.mainCamera;
        
        // Aiming is frozen while the game is paused or a cutscene plays. The click check below is
        // outside this block, so the item held from before still receives clicks.
        if (cameraInstance != null && !Singleton<PauseController>.Instance.IsGamePasued && !Singleton<GameController>.Instance.ShowCutscene)
        {
            RaycastHit hit;
            if (Physics.Raycast(cameraInstance.transform.position, cameraInstance.transform.forward, out hit, 100, layerMask))
            {
                Debug.DrawRay(cameraInstance.transform.position, cameraInstance.transform.forward, Color.gray);
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("UI"))
                {
                    Debug.DrawLine(cameraInstance.transform.position, hit.collider.transform.position, Color.blue);
                    Singleton<GameController>.Instance.UiSelectorDetectedItem = true;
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
                        // OnSelect repeats every frame while an item is aimed at, so items that
                        // must react only once keep their own flag, as WeaponItem does.
                        currentItem.OnSelect();
                        m_CurrentItem = currentItem;
                    }
                }
                else
                {
                    if (m_CurrentItem != null)
                    {
                        m_CurrentItem.OnDeselect();
                        m_CurrentItem = null;
                    }
                    Singleton<GameController>.Instance.UiSelectorDetectedItem = false;
                }
            }
            else
            {
                if (m_CurrentItem != null)
                {
                    m_CurrentItem.OnDeselect();
                    m_CurrentItem = null;
                }
                Singleton<GameController>.Instance.UiSelectorDetectedItem = false;
            }
        }

        if (Singleton<GameInput>.Instance.InteractButtonDown)
        {
            if (m_CurrentItem != null)
            {
                m_CurrentItem.OnClick();
                Singleton<AudioManager>.Instance.Play(uiSound, Vector3.zero, 0.4f);
            }
        }
    }
}

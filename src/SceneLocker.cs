/*
 * Keeps a scene button's lock state in step with GameController every frame. levelIndex 1 follows
 * Level2Locked, 2 follows Level3Locked, and any other value changes nothing. Locking shows
 * lockImage, blocks and disables the ScaleItem and turns off the BoxCollider so gaze raycasts pass
 * through; unlocking reverses each step. Start disables the component when any of the three parts
 * is missing.
 */
using UnityEngine;

public class SceneLocker : MonoBehaviour
{

    public int levelIndex = 1;

    private ScaleItem _ScaleItem;

    public GameObject lockImage;

    private BoxCollider _RaycastTrigger;

    private void Start()
    {
        _ScaleItem = GetComponent<ScaleItem>();
		_RaycastTrigger = GetComponent<BoxCollider>();
        
        if (_ScaleItem == null || _RaycastTrigger == null || lockImage == null)
        {
            Debug.LogWarning("SceneLocker problem");
            enabled = false;
        }

        Refresh();
    }

    private void Update()
    {
        Refresh();
    }

    private void Refresh()
    {
        // Guarded again because Start calls Refresh even after it has disabled the component.
        if (_ScaleItem != null && _RaycastTrigger != null && lockImage != null)
        {
            if (levelIndex == 1)
            {
                if (!GameController.Instance.Level2Locked)
                {
                    Unlock();
                }
                else
                {
                    Lock();
                }
            }

            if (levelIndex == 2)
            {
                if (!GameController.Instance.Level3Locked)
                {
                    Unlock();
                }
                else
                {
                    Lock();
                }
            }
        }
    }

    private void Lock()
    {
        if (!lockImage.activeInHierarchy)
        {
            lockImage.SetActive(true);
        }

        if (_ScaleItem.enabled)
        {
			// IsBlocked is set before disabling, and the disable runs ScaleItem.OnDisable, which
			// snaps the item back to its start size.
			_ScaleItem.IsBlocked = true;
			_ScaleItem.enabled = false;
        }

        if (_RaycastTrigger.enabled)
        {
            _RaycastTrigger.enabled = false;
        }
    }

    private void Unlock()
    {
        if (lockImage.activeInHierarchy)
        {
            lockImage.SetActive(false);
        }

        if (!_ScaleItem.enabled)
        {
            _ScaleItem.enabled = true;
            _ScaleItem.IsBlocked = false;
        }

        if (!_RaycastTrigger.enabled)
        {
            _RaycastTrigger.enabled = true;
        }
    }
}

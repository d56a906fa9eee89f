/*
 * Hides level mesh renderers that lie behind the main camera. It compares each object's direction
 * from the camera with the camera's forward axis every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleOcclusion : MonoBehaviour {

    public float occlusionAccuracy = -0.1f;
    private List<Renderer> _LevelRenderers;
    private Transform _cameraT;

    private void Awake()
    {
        _LevelRenderers = new List<Renderer>(FindObjectsOfType<MeshRenderer>());
        // Only renderers that are enabled at startup and outside the NoOcclusion layer are ever
        // toggled.
        _LevelRenderers.RemoveAll(x => !x.enabled);
        _LevelRenderers.RemoveAll(x => x.gameObject.layer == LayerMask.NameToLayer("NoOcclusion"));
    }

    void Update () {

        // The frame that finds the camera skips culling; while no camera is cached, nothing is
        // culled.
        if (GameSettings.Instance.mainCamera != null && _cameraT == null)
        {
            _cameraT = GameSettings.Instance.mainCamera.transform;
        }
        else if (_cameraT != null)
        {
            foreach (var renderer in _LevelRenderers)
            {
                if (renderer == null)
                    continue;

                var objToCam = (renderer.gameObject.transform.position - _cameraT.position).normalized;

                // Uses the object's position, not its bounds. With -0.1, anything within about 96
                // degrees of forward stays visible, so objects slightly behind the camera's side
                // still render.
                if (Vector3.Dot(objToCam, _cameraT.forward) > occlusionAccuracy)
                {
                    renderer.enabled = true;
                }
                else
                {
                    renderer.enabled = false;
                }
            }
        }   
    }

}

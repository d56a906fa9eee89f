// Stand-in for the Google VR kit's gaze pointer: on the camera, it casts the gaze ray each frame and sends pointer
// exit and enter, through the event system, to the object that the gaze leaves and the one it reaches.
using UnityEngine;
using UnityEngine.EventSystems;

public class GvrGazePointer : MonoBehaviour
{
    public float maxDistance = 100f;

    private GameObject _Target;

    private void Update()
    {
        RaycastHit hit;
        GameObject target = null;
        if (Physics.Raycast(transform.position, transform.forward, out hit, maxDistance))
        {
            for (Transform t = hit.collider.transform; t != null && target == null; t = t.parent)
            {
                if (t.GetComponent<IPointerEnterHandler>() != null)
                {
                    target = t.gameObject;
                }
            }
        }
        if (target == _Target)
        {
            return;
        }
        PointerEventData data = new PointerEventData(EventSystem.current);
        if (_Target != null)
        {
            ExecuteEvents.Execute(_Target, data, ExecuteEvents.pointerExitHandler);
        }
        _Target = target;
        if (_Target != null)
        {
            ExecuteEvents.Execute(_Target, data, ExecuteEvents.pointerEnterHandler);
        }
    }
}

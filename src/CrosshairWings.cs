using UnityEngine;

/// <summary>
/// Crosshair Wings are the workaround to show aim inaccuracy
/// </summary>
public class CrosshairWings : MonoBehaviour
{

    /// <summary>
    /// The wings of the crosshair
    /// </summary>
    public GameObject leftWing, rightWing, upWing, downWing;

    /// <summary>
    /// Start positions are kept so the spread is set from them each frame instead of adding up.
    /// </summary>
    private Vector3 _LeftStartPos, _RightStartPos, _UpStartPos, _DownStartPos;

    public Renderer[] WingsRenderers;                      //Array that contains all the wings renderers

    /// <summary>
    /// Enables the wings
    /// </summary>
    public void EnableWings()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Disables the wigs
    /// </summary>
    public void DisableWings()
    {
        gameObject.SetActive(false);
    }

    private void Start()
    {
        // With a wing missing, the start positions stay zero and SetWingsRange will throw in
        // Update.
        if (leftWing == null || rightWing == null || upWing == null || downWing == null)
        {
            Debug.LogError("Crosshair wings are not set!");
            return;
        }

        _LeftStartPos = leftWing.transform.localPosition;
        _RightStartPos = rightWing.transform.localPosition;
        _UpStartPos = upWing.transform.localPosition;
        _DownStartPos = downWing.transform.localPosition;

        // Overwrites any renderers set in the inspector with every renderer under the wings,
        // including inactive ones.
        WingsRenderers = GetComponentsInChildren<Renderer>();
    }

    private void Update()
    {
        if (GameSettings.Instance.WeaponController)
        {
            float distance = GameSettings.Instance.WeaponController.RotationInaccuracyFactor;
            // The factor is divided by 10, so an inaccuracy of 3 moves each wing 0.3 local units
            // out from its start.
            SetWingsRange(distance / 10);
        }
    }

    /// <summary>
    /// Sets the position of the wings.
    /// </summary>
    /// <param name="distance">The distance from the center</param>
    private void SetWingsRange(float distance)
    {
        // A negative spread is ignored and the wings keep their last positions rather than
        // crossing the centre.
        if (distance < 0)
        {
            return;
        }

        leftWing.transform.localPosition = new Vector3(_LeftStartPos.x - distance, _LeftStartPos.y, _LeftStartPos.z);
        rightWing.transform.localPosition = new Vector3(_RightStartPos.x + distance, _RightStartPos.y, _RightStartPos.z);
        upWing.transform.localPosition = new Vector3(_UpStartPos.x, _UpStartPos.y + distance, _UpStartPos.z);
        downWing.transform.localPosition = new Vector3(_DownStartPos.x, _DownStartPos.y - distance, _DownStartPos.z);
    }
}

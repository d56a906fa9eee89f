using UnityEngine;
using System.Collections;

/// <summary>
/// Crosshair classto show the player the spot where the weapon is poiting.
/// </summary>
public class Crosshair : MonoBehaviour
{

    public Color HitColor;      // The color that the crosshair gets when the player is hit
    public GameObject ShotgunCircle;

    private Camera _CameraFacing;
    private CrosshairWings _Wings;              //the object of the wings that come out of the crosshair

    private Vector3 _OriginalScale;                 //The original crosshair scale

    private Renderer _CrosshairRenderer;            //The crosshair renderer
    private bool _isColorChanged;               //bool to know if the crosshad color changed

    private MeshRenderer _ShotgunCircleRenderer;    //The shot gun circle renderer

    /// <summary>
    /// Set the transform, and <see cref="GameSettings.crosshair"/>
    /// </summary>
    private void Awake()
    {
        GameSettings.Instance.crosshair = gameObject;
        // Detached so the crosshair moves in world space, free of its former parent's transform.
        gameObject.transform.parent = null;

        _Wings = GetComponentInChildren<CrosshairWings>();
        if (_Wings == null)
        {
            Debug.LogError("Crosshair wings not found!");
            enabled = false;
        }

        // ShotgunCircle must be assigned in the inspector, or this throws in Awake.
        _ShotgunCircleRenderer = ShotgunCircle.GetComponent<MeshRenderer>();
        _CrosshairRenderer = GetComponent<Renderer>();
    }

    private void Start()
    {
        //Set the camera object if the main camera was found
        if (GameSettings.Instance && GameSettings.Instance.mainCamera)
        {
            _CameraFacing = GameSettings.Instance.mainCamera.GetComponent<Camera>();
        }

        _OriginalScale = transform.localScale;
    }

    void Update()
    {
        if (_CameraFacing == null)
        {
            // Retries the camera lookup each frame until GameSettings has a main camera; Start
            // also resets the original scale.
            Start();
            Debug.Log("Crosshair camera re init");
            return;
        }

        float distance = GetDistance();

        //Position
        transform.position = _CameraFacing.transform.position + _CameraFacing.transform.rotation * Vector3.forward * distance;

        //Rotation
        transform.LookAt(_CameraFacing.transform.position);
        // LookAt points forward at the camera, so a half turn shows the front face to the player.
        transform.Rotate(0, 180, 0);

        //Scale
        Vector3 scale = _OriginalScale * distance;
        transform.localScale = scale;

        //Update the wings
        UpdateWingsState();
    }

    /// <summary>
    /// Cast a ray from the camera center that tells where the gun is pointing.
    /// </summary>
    /// <returns>The distance that the crosshair should be</returns>
    private float GetDistance()
    {
        RaycastHit hit;
        float distance = 1;

        //If the raycast hit
        if (Physics.Raycast(new Ray(_CameraFacing.transform.position,
                _CameraFacing.transform.rotation * Vector3.forward), out hit))
        {
            // Keep the crosshair further in front of the hit point while the game menu is open
            float offsetFromHit = GameMenu.Instance.IsActive ? 10f : 0.5f;
            // Distance = hit distance
            distance = hit.distance - offsetFromHit;
        }
        else
        {
            //Distance = 95% of the camera far clip cspace
            distance = _CameraFacing.farClipPlane * 0.95f;
        }

        //Always inside 0.5f of distance
        if (distance < 0.5f)
        {
            distance = 0.5f;
        }

        return distance;
    }

    /// <summary>
    /// Update the wing state
    /// </summary>
    private void UpdateWingsState()
    {
        //If there are any guns active, show wings
        bool shouldShowWings = false;
        if (GameSettings.Instance.WeaponController)
        {
            shouldShowWings = GameSettings.Instance.WeaponController.AnyGunIsActive;
        }

        // Wings will only be shown if there is no active GUI; && skips the rest without a controller
        shouldShowWings = shouldShowWings && !GameController.Instance.IsAnyGUIActive
                          && !GameController.Instance.UiSelectorDetectedItem
                          && GameSettings.Instance.WeaponController.CurrentWeapon != null
                          && !GameSettings.Instance.WeaponController.CurrentWeapon.IsShotgun;

        //If the wings should be shown and aren't
        if (shouldShowWings && !_Wings.gameObject.activeSelf)
        {
            _Wings.EnableWings();
            // Wings and shotgun circle are exclusive; the circle shows only when the wings are
            // hidden.
            _ShotgunCircleRenderer.enabled = false;
        }
        else if (!shouldShowWings && _Wings.gameObject.activeSelf)
        {
            //If shouldn't be, and is active
            _Wings.DisableWings();
        }

        // If it's a shotgun
        if (GameSettings.Instance.WeaponController && GameSettings.Instance.WeaponController.CurrentWeapon != null
            && GameSettings.Instance.WeaponController.CurrentWeapon.IsShotgun 
            && !_Wings.gameObject.activeSelf)
        {
            _ShotgunCircleRenderer.enabled = true;
        }

        //If are any GUI, hide the shotgun circle
        if (GameController.Instance.IsAnyGUIActive || GameController.Instance.UiSelectorDetectedItem)
        {
            _ShotgunCircleRenderer.enabled = false;
        }

    }

    /// <summary>
    /// Changes the crosshair color to red.
    /// </summary>
    private IEnumerator UpdateCrosshairColor()
    {
        SetCrosshairColor();
        // Red lasts 0.1 s; overlapping calls do not stack because of _isColorChanged, and the
        // first coroutine to finish resets the color.
        yield return new WaitForSeconds(.1f);
        ResetCrosshairColor();
    }

    /// <summary>
    /// Sets the crosshair color to red
    /// </summary>
    private void SetCrosshairColor()
    {
        if (!_isColorChanged)
        {
            // Accessing .material creates a per-renderer material instance, so other objects
            // sharing it stay white.
            _CrosshairRenderer.material.SetColor("_Color", Color.red);
            _ShotgunCircleRenderer.material.SetColor("_Color", Color.red);

            foreach (var t in _Wings.WingsRenderers)
            {
                t.material.SetColor("_Color", Color.red);
            }

            _isColorChanged = true;
        }
    }

    /// <summary>
    ///  Reset the crosshair color to white
    /// </summary>
    private void ResetCrosshairColor()
    {
        if (_isColorChanged)
        {
            _CrosshairRenderer.material.color = Color.white;
            _ShotgunCircleRenderer.material.color = Color.white;

            foreach (var t in _Wings.WingsRenderers)
            {
                t.material.SetColor("_Color", Color.white);
            }

            _isColorChanged = false;
        }
    }

    /// <summary>
    /// Start coroutine that changes the color of the crosshair
    /// </summary>
    public void StartUpdateCrosshairColor()
    {
        StartCoroutine(UpdateCrosshairColor());
    }
}

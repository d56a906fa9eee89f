using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Aims the held weapon at whatever the camera's centre ray hits, adds random sway, and lowers and
/// raises the handle to swap weapons as ammo, pickups or the store change.
/// </summary>
public class WeaponController : MonoBehaviour 
{
    ///////////////////////////////////// PUBLIC

    public GameObject defaultPistol;
    public GameObject weaponHandle;
    public float weaponSwapTime = 2.0f;
    public float positionSpeed = 1.0f;
    public float rotationSpeed = 0.5f;
    public bool autoSwapWeapon = true;
    public bool useDefaultPistol = false;
    public float maxAttackInacuracyFactor = 0.5f;
    ////////////////////////////////////// PRIVATES
    float _RotationInaccuracyFactor = 0f;
    private GameObject _DefaultGunSlot;
    private GameObject _GunSlot;
    private GameObject _RifleSlot;
    private float attackInacuracyFactor;
    private bool m_IsCorRunning;
    private GameObject m_CurrentGrabWeaponObject;
    private Weapon m_CurrentWeapon;
    private Vector3 m_HandleStartPosition;
    private Quaternion m_HandleStartRotation;
    private GameObject m_TargetObject;
    private bool m_IsStoreActive = false;

    public float RotationInaccuracyFactor
    {
        get
        {
            return _RotationInaccuracyFactor;
        }
        set
        {
            float weaponFactor = 0f;
            if (m_CurrentWeapon != null)
            {
                // Less accurate weapons sway more: accuracy 7 adds 3. The getter returns the
                // assigned value plus this term, never the bare value.
                weaponFactor = 10f - m_CurrentWeapon.accuracy;
            }

            _RotationInaccuracyFactor = value + weaponFactor;
        }
    }

    /// <summary>
    /// Gets or sets the default gun slot.
    /// </summary>
    /// <value>The default gun slot.</value>
    public GameObject DefaultGunSlot
    {
        get
        {
            return _DefaultGunSlot;
        }
        set
        {
            _DefaultGunSlot = value;
        }
    }

    /// <summary>
    /// Gets or sets the gun slot.
    /// </summary>
    /// <value>The gun slot.</value>
    public GameObject GunSlot
    {
        get
        {       
            return _GunSlot;
        }
        set
        {             
            // Null and the object already held are ignored, so this setter never clears the slot.
            if (value != null && value !=GunSlot)
            {
                _GunSlot = value;
                // A held rifle has priority, so a new pistol is only swapped in without one. The
                // previous object is destroyed unless it is the default pistol, which is only
                // hidden.
                if (RifleSlot == null)
                {
                    SwapWeapons(GunSlot, (m_CurrentGrabWeaponObject != DefaultGunSlot));                 
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets the rifle slot.
    /// </summary>
    /// <value>The rifle slot.</value>
    public GameObject RifleSlot
    {
        get
        {

            return _RifleSlot;
        }
        set
        {
            if (value != null && value !=RifleSlot)
            {               
                _RifleSlot = value;
                // The old object is destroyed only when it is a rifle. A pistol is hidden so it
                // can be swapped back in.
                SwapWeapons(RifleSlot, (m_CurrentWeapon != null ? m_CurrentWeapon.weaponType == Weapon.WeaponType.Rifle : false));
            }
        }
    }

    /// <summary>
    /// Gets the current weapon.
    /// </summary>
    /// <value>The current weapon.</value>
    public Weapon CurrentWeapon
    {
        get
        {
            return m_CurrentWeapon;
        }
    }

    /// <summary>
    /// Returns true if some gun is active.
    /// </summary>
    /// <value><c>true</c> if any gun is active; otherwise, <c>false</c>.</value>
    public bool AnyGunIsActive
    {
        get
        {
            if (m_CurrentWeapon != null)
            {
                // Refreshes the weapon before reading its magazine, so this getter has a side
                // effect.
                m_CurrentWeapon.RefreshWeapon();
                return
                    m_CurrentGrabWeaponObject != null &&
                    m_CurrentWeapon.CurrentMagazineSize > 0;
            }
            return false;
        }
    }

    /// <summary>
    /// Resets all slots.
    /// </summary>
    public void ResetController()
    {
        // The fields, since the setters ignore null.
        _GunSlot = null;
        _RifleSlot = null;
        m_CurrentWeapon = null;
    }

    /// <summary>
    /// Refreshes the weapons to swap.
    /// </summary>
    public void RefreshWeaponsSwap()
    {     

        // Unity's bool conversion treats a destroyed weapon as null. A weapon disabled for lack of
        // ammo, and so swapped out of sight, is re-enabled and brought back once any ammo is
        // available again; a shown weapon that the store disabled is left to UpdateWeaponState.
        if (m_CurrentWeapon && !m_CurrentWeapon.IsEnabled && !m_CurrentGrabWeaponObject.activeSelf && !m_IsCorRunning)
        {
            if (Singleton<GameSettings>.Instance.PlayerStats.AmmoMagazines > 0 ||
                m_CurrentWeapon.CurrentMagazineSize > 0)
            {
                m_CurrentWeapon.EnableWeapon();
                // With no gun slot filled, the current weapon (default pistol or rifle) comes back.
                SwapWeapons(GunSlot ? GunSlot : m_CurrentGrabWeaponObject, false); 
            }
        }                   
    }

    private void Start()
    {
        if (useDefaultPistol)
        {
            DefaultGunSlot = Instantiate(defaultPistol, weaponHandle.transform.position, weaponHandle.transform.rotation);
            m_CurrentGrabWeaponObject = DefaultGunSlot;
            m_CurrentWeapon = DefaultGunSlot.GetComponent<Weapon>();
        }

        // The handle's resting local pose, which COR_Swap raises it back to after every swap.
        m_HandleStartPosition = weaponHandle.transform.localPosition;
        m_HandleStartRotation = weaponHandle.transform.localRotation;

        m_TargetObject = new GameObject("Weapon_target");
        // Unsubscribed in OnDestroy.
        Singleton<GameSettings>.Instance.Player.OnKill += OnKill;
    }

    private void Update()
    {            
        UpdateWeaponsTransform();       
        UpdateWeaponSwap();
        UpdateWeaponState();
        RefreshWeaponsSwap();       
                
        if (m_CurrentWeapon != null && !m_CurrentWeapon.IsEnabled && Singleton<GameInput>.Instance.AttackButton)
        {
            Singleton<GameSettings>.Instance.ExtraItems.DisplayAlterText("No Ammo");
        }
    }

    /// <summary>
    /// Updates the weapon swap.
    /// </summary>
    private void UpdateWeaponSwap()
    {
        if (autoSwapWeapon)
        {
            // Only start a swap when none is running and the weapon is still shown: SwapWeapons
            // stops all coroutines, so calling it every frame would keep restarting the swap, and
            // a swap to nothing leaves the hidden weapon current.
            if (m_CurrentWeapon != null && m_CurrentWeapon.CurrentMagazineSize <= 0 && Singleton<GameSettings>.Instance.PlayerStats.AmmoMagazines <= 0)
            {
                m_CurrentWeapon.DisableWeapon();
                if (!m_IsCorRunning && m_CurrentGrabWeaponObject.activeSelf)
                    SwapWeapons(null, false);
            }


            // Switches to a held rifle when spare magazines exist.
            if (m_CurrentWeapon != null && m_CurrentWeapon.weaponType != Weapon.WeaponType.Rifle && RifleSlot != null)
            {
                if (Singleton<GameSettings>.Instance.PlayerStats.AmmoMagazines > 0  && !m_IsCorRunning)
                {
                    SwapWeapons(RifleSlot, false);
                }
            }
        }
    }

    /// <summary>
    /// Updates the state of the weapon based on the weapon store active status.
    /// </summary>
    private void UpdateWeaponState()
    {
        if (m_CurrentWeapon != null)
        {
            // Opening the store, or selecting its activator, disables the weapon. It is re-enabled
            // only after the store closes, and only if this controller disabled it.
            if (Singleton<GameSettings>.Instance.WeaponStore.IsEnabled || Singleton<GameSettings>.Instance.WeaponStore.Activator.IsSelected)
            {              
                m_CurrentWeapon.DisableWeapon();
                m_IsStoreActive = true;
            }else
                if(m_IsStoreActive && !Singleton<GameSettings>.Instance.WeaponStore.IsEnabled)
                {
                    m_CurrentWeapon.EnableWeapon();
                    m_IsStoreActive = false;
                }
        }
    }

    /// <summary>
    /// Updates the weapons transform.
    /// </summary>
    private void UpdateWeaponsTransform()
    {       
            if (weaponHandle != null && m_CurrentGrabWeaponObject != null)
            {
                if (m_TargetObject == null)
                {
                    m_TargetObject = new GameObject("Weapon_target");
                }
                m_TargetObject.transform.position = Singleton<GameSettings>.Instance.mainCamera.transform.position;
                m_TargetObject.transform.rotation = Singleton<GameSettings>.Instance.mainCamera.transform.rotation;
                // Keeps the helper object out of the hierarchy and out of saved scenes.
                m_TargetObject.hideFlags = HideFlags.HideAndDontSave | HideFlags.HideInHierarchy | HideFlags.HideInInspector;

                float distance = 1.0f;

                var cam = Singleton<GameSettings>.Instance.mainCamera;
                RaycastHit hit;
                if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 100))
                {
                    Vector3 point = hit.point;
                    // Measured from this object, not the camera.
                    distance = Vector3.Distance(point, transform.position);

                    m_TargetObject.transform.position = point;
                    // A hit nearer than 1.1 units is pushed 2 units further along the view. The
                    // target has no parent, so localPosition equals world position.
                    if (distance < 1.1f)
                    {
                        m_TargetObject.transform.localPosition += m_TargetObject.transform.forward * 2;
                    }
                    Debug.DrawLine(weaponHandle.transform.position, point, Color.blue);
                }
                else
                {
                    // No hit within 100 units: aim 100 units ahead, with distance left at 1.
                    m_TargetObject.transform.localPosition += m_TargetObject.transform.forward * 100;
                Debug.DrawLine(Singleton<GameSettings>.Instance.mainCamera.transform.position, m_TargetObject.transform.position, Color.red);
                }

                Transform target = m_TargetObject.transform;
                // Sway is ±factor/210, scaled by 1 + distance/10. A factor of 21 at 20 units gives
                // up to ±0.1 × 3 = ±0.3. Random.Range with ints excludes the maximum, so roll is 1 or
                // 2.
                float xDir = UnityEngine.Random.Range(-RotationInaccuracyFactor, RotationInaccuracyFactor) / 210;
                float yDir = UnityEngine.Random.Range(-RotationInaccuracyFactor, RotationInaccuracyFactor) / 210;
                distance /= 10f;
                xDir *= (1 + distance);
                yDir *= (1 + distance);
                int roll = UnityEngine.Random.Range(1, 3);
                int sign = (roll == 1) ? 1 : -1;
                xDir *= sign;
                roll = UnityEngine.Random.Range(1, 3);
                sign = (roll == 1) ? 1 : -1;
                yDir *= sign;

                // No sway while any GUI is open.
                if (!Singleton<GameController>.Instance.IsAnyGUIActive)
                {
                    target.position += new Vector3(xDir, yDir, 0);
                }
                weaponHandle.transform.LookAt(target);

                Debug.DrawRay(weaponHandle.transform.position, (weaponHandle.transform.forward * 100f), Color.yellow);

                // Every filled slot follows the handle, hidden ones included, so a swapped-in
                // weapon starts near the handle.
                if (DefaultGunSlot != null)
                {

                        DefaultGunSlot.transform.position = GetPosition();
                        DefaultGunSlot.transform.rotation = GetRotation();
                }

                if (GunSlot != null)
                {
                    
                        GunSlot.transform.position = GetPosition();
                        GunSlot.transform.rotation = GetRotation();
                }

                if (RifleSlot != null)
                {
                    
                        RifleSlot.transform.position = GetPosition();
                        RifleSlot.transform.rotation = GetRotation();
                    
                }
                SetInaccuracy();
            }

    }

    /// <summary>
    /// Gets the attack inaccuracy factor.
    /// </summary>
    /// <returns>The attack inaccuracy.</returns>
    private float GetAttackInaccuracy()
    {

        bool gui = Singleton<GameController>.Instance.IsAnyGUIActive;

        if (AnyGunIsActive && Singleton<GameInput>.Instance.AttackButton && maxAttackInacuracyFactor > attackInacuracyFactor && !gui &&
            !m_CurrentWeapon.ReloadingIsRunning)
        {
            // Grows 1.8 per second while firing, so the default maximum of 0.5 is reached in about
            // 0.28 s.
            attackInacuracyFactor += (Time.deltaTime * 1.8f);
        }
        else
        {
            // Recovery speeds up with the current level: about 2 per second at the maximum, about
            // 1 per second near zero.
            float factor = attackInacuracyFactor / maxAttackInacuracyFactor;
            if (attackInacuracyFactor > 0)
            {
                attackInacuracyFactor -= Time.deltaTime * (1 + factor);
            }
        }

        // Result is clamped to [0, maxAttackInacuracyFactor].
        if (attackInacuracyFactor < 0f)
        {
            return 0f;
        }
        return attackInacuracyFactor > maxAttackInacuracyFactor ? maxAttackInacuracyFactor : attackInacuracyFactor;
    }

    /// <summary>
    /// Gets the position.
    /// </summary>
    /// <returns>The position.</returns>
    private Vector3 GetPosition()
    {
        Vector3 handlePosition = weaponHandle.transform.position;
        float distance = Vector3.Distance(m_CurrentGrabWeaponObject.transform.position, handlePosition);
        // Step grows with the gap, and Lerp clamps t to 1. A 0.5-unit gap with speed 1 at 0.02 s
        // gives t = 0.01.
        return Vector3.Lerp(m_CurrentGrabWeaponObject.transform.position, handlePosition, distance * positionSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Gets the rotation.
    /// </summary>
    /// <returns>The rotation.</returns>
    private Quaternion GetRotation()
    {
        Quaternion handleRotation = weaponHandle.transform.rotation;
        float angleDegree = Quaternion.Angle(m_CurrentGrabWeaponObject.transform.rotation, handleRotation);

        // Same scheme in degrees: 30° with speed 0.5 at 0.02 s gives t = 0.3.
        return Quaternion.Lerp(m_CurrentGrabWeaponObject.transform.rotation, handleRotation, angleDegree * rotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Sets the inaccuracy when target changed.
    /// </summary>
    private void SetInaccuracy()
    {
        float changeInAngleDegree = 0;
        Quaternion cameraRotation = Singleton<GameSettings>.Instance.mainCamera.gameObject.transform.rotation;
        if (m_TargetObject)
        {
            // Half the angle between the weapon and the camera, capped at 15. Turning fast widens
            // sway until the weapon catches up.
            changeInAngleDegree = Quaternion.Angle(m_CurrentGrabWeaponObject.transform.rotation, cameraRotation);
            changeInAngleDegree /= 2;
            changeInAngleDegree = (changeInAngleDegree < 15) ? changeInAngleDegree : 15;
        }

        // A fully built-up 0.5 adds 50.
        float attackFactor = GetAttackInaccuracy() * 100;
        RotationInaccuracyFactor = changeInAngleDegree + attackFactor;
    }

    /// <summary>
    /// Swaps the weapons.
    /// </summary>
    /// <param name="newWeapon">New weapon.</param>
    /// <param name="removeOld">If set to <c>true</c> remove old.</param>
    private void SwapWeapons(GameObject newWeapon, bool removeOld)
    {
        // Cancels any swap in progress. The new swap continues from wherever the handle was left.
        StopAllCoroutines();
        StartCoroutine(COR_Swap(newWeapon, weaponSwapTime, removeOld));
    }

    IEnumerator COR_Swap(GameObject newWeapon, float time, bool removeOld)
    {
        m_IsCorRunning = true;
        // Drops the handle one unit in local space during the first half of the swap time.
        Vector3 newPos = new Vector3(0, -1.0f, 0);
        Quaternion newRot = Quaternion.identity;

        yield return StartCoroutine(COR_MoveHandle(newPos, newRot, time / 2f));
        // The object is changed only while the handle is lowered.
        if (!removeOld && m_CurrentGrabWeaponObject!=null)
        {
           
                m_CurrentGrabWeaponObject.SetActive(false);
        } else
        {
            if (removeOld){
                Destroy(m_CurrentGrabWeaponObject);
            }

        }
        if (newWeapon)
        {
            newWeapon.SetActive(true);
            m_CurrentGrabWeaponObject = newWeapon;
            m_CurrentWeapon = m_CurrentGrabWeaponObject.GetComponent<Weapon>();
            m_CurrentWeapon.EnableWeapon();
        }

        yield return StartCoroutine(COR_MoveHandle(m_HandleStartPosition, m_HandleStartRotation, time / 2f));
        m_IsCorRunning = false;
    }

    IEnumerator COR_MoveHandle(Vector3 newPos, Quaternion newRot, float duration)
    {
        float elapsedTime = 0.0f;
        while (elapsedTime < duration)
        {
            // Each frame lerps from the current pose with t rising from 0 towards 1, so the
            // movement eases out. A zero duration skips the loop.
            float t = (elapsedTime / duration);
            weaponHandle.transform.localPosition = Vector3.Lerp(weaponHandle.transform.localPosition, newPos, t);
            weaponHandle.transform.localRotation = Quaternion.Lerp(weaponHandle.transform.localRotation, newRot, t);
            elapsedTime += Time.deltaTime;
            // One step per frame.
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// when player kills someone.
    /// </summary>
    void OnKill()
    {
        // On a kill, the held weapon gets a Rigidbody (one only, over several kills) and the
        // handle swaps to nothing. Skipped during a swap or when nothing is held.
        if (!m_IsCorRunning && m_CurrentGrabWeaponObject)
        {
            if (!m_CurrentGrabWeaponObject.GetComponent<Rigidbody>())
                m_CurrentGrabWeaponObject.AddComponent<Rigidbody>();
            SwapWeapons(null, false);
        }
    }

    void OnDestroy()
    {
        // The don't-save target is not destroyed with the scene.
        Destroy(m_TargetObject);
        // GameSettings or Player may already be destroyed during teardown; Unity's null check
        // covers both.
        if (Singleton<GameSettings>.Instance && Singleton<GameSettings>.Instance.Player)
        {
            Singleton<GameSettings>.Instance.Player.OnKill -= OnKill;
        }
    }
}

using UnityEngine;

// Takes control over a Light component to flash it
// for a Thunder lights effect.

public class ThunderLightControl : MonoBehaviour {

    // The light component
    public  Light   mainLight;

    // Thunder sounds to choose from
    public  AudioClip[]     thunderSounds;

    // Affect ambient and directional lights
    public  bool    flashAmbient = true;
    public  bool    flashDirectional = true;

    // Save the default levels
    private float   defaultIntensity = 1.0f;
    private float   defaultAmbientIntensity = 1.0f;

    // Minimum and maximum intensity of the light
    public  float   minIntensity = 0.85f;
    public  float   maxIntentisty = 3.0f;

    // The attached particle system
    private ParticleSystem  thunderParticleSystem;

    // Did we play a thunder sound?
    private bool    wasThunderSoundPlayed = false;

    void Start() {
        // The particle system must sit on this same GameObject.
        if (thunderParticleSystem == null) {
            thunderParticleSystem = GetComponent<ParticleSystem>();
        }

        // Save the main light's default intensity
        if (mainLight != null)
            defaultIntensity = mainLight.intensity;

        // Captured once here, so later ambient changes made elsewhere are overwritten when the
        // flash eases back.
        defaultAmbientIntensity = RenderSettings.ambientIntensity;
    }

    /// <summary>
    /// Easing back closes only 1% of the gap per frame: a 2.0 gap becomes 1.98 after one frame.
    /// </summary>
    void Update() {
        // Check if the particle system is set
        if (thunderParticleSystem != null) { 
            // Is the particle system currently emitting?
            if (thunderParticleSystem.particleCount > 0) {
                // A new random target is picked every frame while particles exist, so the lights
                // jitter instead of holding one level. Each frame closes 10% of the gap, so speed
                // depends on frame rate: from 1.0 toward 3.0, one frame gives 1.2.
                float targetIntensity = Random.Range(minIntensity, maxIntentisty);

                // Light up the main light
                if (mainLight != null && flashDirectional)
                    mainLight.intensity = Mathf.Lerp(mainLight.intensity, targetIntensity, 0.1f);

                // Light up the ambient
                if (flashAmbient)
                    RenderSettings.ambientIntensity = Mathf.Lerp(RenderSettings.ambientIntensity, targetIntensity, 0.1f);

                // Play a thunder sound
                if (!wasThunderSoundPlayed) {
                    // Remember we played the sound, so we
                    // only play it once per thunder event
                    wasThunderSoundPlayed = true;

                    // Play the sound
                    PlayRandomThunderSound();
                }
            }
            else {
                // Go back to normal levels
                if (mainLight != null && mainLight.intensity != defaultIntensity && flashDirectional)
                    mainLight.intensity = Mathf.Lerp(mainLight.intensity, defaultIntensity, 0.01f);

                // Restore ambient intensity too
                if (RenderSettings.ambientIntensity != defaultAmbientIntensity && flashAmbient)
                    RenderSettings.ambientIntensity = Mathf.Lerp(RenderSettings.ambientIntensity, defaultAmbientIntensity, 0.01f);

                // We didn't play a thunder sound yet (will be done on the next thunder event)
                wasThunderSoundPlayed = false;
            }
        }
    }

    // Plays a random clip from the thunderSounds list
    void PlayRandomThunderSound() {
        // Random.Range with ints excludes the upper bound, so the index stays within the array. At
        // least one clip and an AudioSource on this object are required.
        GetComponent<AudioSource>().clip = thunderSounds[Random.Range(0,thunderSounds.Length)];
        GetComponent<AudioSource>().Play();
    }
}

/*
 * Fades AudioSources in and out through coroutines run on the AudioManager singleton, and spawns
 * sound prefabs at a position. Each public method only starts coroutines and returns at once, so
 * callers don't wait for a fade to end. FadeOutMusic and FadeInMusic change the volume once per
 * frame by Time.deltaTime.
 */
using System.Collections;
using UnityEngine;



public class AudioManager : Singleton<AudioManager>
{
	public void Stop(AudioSource AudioToFade, float FadeDuration = 1)
	{
		StartCoroutine(FadeOutMusic(AudioToFade, FadeDuration));		
	}

    public void StopAndDestroyObject(AudioSource AudioToFade, float FadeDuration = 1)
    {
        if (AudioToFade != null)
        {
            StartCoroutine(FadeOutMusic(AudioToFade, FadeDuration));
            // Destruction waits one second past the fade, so the fade has ended first; the fade
            // loop also stops early if the object goes away.
            StartCoroutine(COR_DestroyObject(AudioToFade.gameObject, FadeDuration + 1));
        }
        
    }

    public void Play(AudioSource AudioToFadeIn, float FadeDuration = 1, float volume = 0)
    {
        StartCoroutine(FadeInMusic(AudioToFadeIn, FadeDuration, volume));
    }

	public AudioSource Play(GameObject sound, Vector3 position, float volume = 1)
	{
		if (sound == null)
		{
			return null;
		}
		GameObject soundInstance = CreateSoundInstance(sound);
		AudioSource source = soundInstance.GetComponent<AudioSource>();
		if (source != null)
		{
			source.transform.position = position;
			if (source)
			{
				// A duration of 0 skips the fade loop, so a source that wasn't playing starts at
				// exactly the given volume.
				Play(source, 0, volume);
			}
		}
		return source;
	}

	GameObject CreateSoundInstance(GameObject prefab)
	{
		GameObject soundInstance = Instantiate(prefab);
		// Copying the prefab name drops the "(Clone)" suffix Unity adds to instantiated objects.
		soundInstance.name = prefab.name;		

		return soundInstance;
	}

    IEnumerator FadeOutMusic(AudioSource audio, float fadeDuration)
    {
        float elapsedTime = 0;
        float time = fadeDuration;
        float startVolume = audio.volume;
        
        if (audio.isPlaying)
        {
            while (elapsedTime < time && audio != null)
            {
                float t = elapsedTime / time;
                // With a 1 second fade, at 0.5 seconds t is 0.5 and the volume is half of
                // startVolume.
                float currentVolume = Mathf.Lerp(startVolume, 0F, t);

                audio.volume = currentVolume;

                elapsedTime += Time.deltaTime;
                yield return null;
            }
            if (audio != null)
            {
                audio.volume = 0;
            }
        }

        // A source that wasn't playing skips the fade and is stopped here only if its volume is
        // already 0.
        if (audio != null && audio.volume <= 0)
        {
            audio.Stop();
        }


    }

    IEnumerator FadeInMusic(AudioSource audio, float fadeDuration, float volume)
    {
        float elapsedTime = 0;
        float time = fadeDuration;

        if (!audio.isPlaying)
        {
            audio.Play();
            audio.volume = volume;
        }

        while (elapsedTime < time)
        {
            float t = elapsedTime / time;
            volume = Mathf.Lerp(0F, 1F, t);
            audio.volume = volume;

            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator COR_DestroyObject(GameObject toDestroy, float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(toDestroy);
    }
}

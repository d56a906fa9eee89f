/*
 * Spawns a floating TextMesh label: SpawnText builds and configures it, a coroutine moves it up
 * and lowers its alpha each frame, and a TimedDestroy component removes it after 1.8 seconds.
 * textGO keeps the latest label so OnDestroy can remove it with this component.
 */
using UnityEngine;
using System.Collections;

public class HitText : MonoBehaviour
{
	public Font TextFont;
	GameObject textGO;
	public float TextSize = 0.5f;
	public float TextShowDuration = 2f;
	public float TextMoveUpDuration = 1f;
	public Vector3 PositionOffset = Vector3.zero;

	public void SpawnText(Vector3 position, Quaternion rotation, string message)
	{
		textGO = new GameObject();
		textGO.transform.position = position + Vector3.up + PositionOffset;
		textGO.transform.rotation = rotation;
		textGO.transform.Rotate(textGO.transform.up, 180);

		TextMesh textComponent = textGO.AddComponent<TextMesh>();
        MeshRenderer textRenderer = textComponent.GetComponent<MeshRenderer>();

        textRenderer.receiveShadows = false;
        textRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        textRenderer.useLightProbes = false;
        textRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        TimedDestroy timedDestroy = textGO.AddComponent<TimedDestroy>();
        timedDestroy.destroyDelay = 1.8f;

        textComponent.font = TextFont;
		textRenderer.material = textComponent.font.material;
		textComponent.text = message;
		textComponent.characterSize = TextSize;
        StartCoroutine(COR_FadeText(textGO, textComponent));
    }

	IEnumerator COR_FadeText(GameObject textGO, TextMesh text)
	{
		float time = TextShowDuration;
        while (time > 0 && textGO != null)
        {
            textGO.transform.position += Vector3.up * Time.deltaTime *2f;
            // Alpha falls by one per second, so from a starting alpha of 1 it reaches zero after
            // about a second, before the default 2-second duration ends; the loop also stops once
            // textGO is destroyed.
            text.color = new Color(text.color.r, text.color.g, text.color.b, (text.color.a - Time.deltaTime));
			time -= Time.deltaTime;
			yield return null;
		}
	}


	void OnDestroy()
	{
		Destroy(textGO);
	}
}

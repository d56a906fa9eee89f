/*
 * Grey alien enemy that switches from running to walking on its first hit and can fade its
 * material alpha between 1 and 0.5. The fade coroutines look for a skinned mesh on the object,
 * then on a child. _isOpaque makes fade-out and fade-in alternate. Appear is the only entry point
 * used here, and it starts the fade-in.
 */
using UnityEngine;
using System.Collections;



public class EnemyControllerGreyAlien : EnemyController {

	bool _isOpaque = true;
	bool _isRunning = true;
	
	public void Appear() 
	{
	StartCoroutine(COR_FadeIn(0.5f));
	}

	protected override void Update()
	{
		base.Update();
		// _isRunning makes the switch to the walk animation happen only once.
		if (_isGetHit && _isRunning)
		{
			m_Anim.PlayWalk();
			_isRunning = false;
		}

	}

	protected override void Start()
	{
		base.Start();

	}

	IEnumerator COR_FadeOut(float time)
{
	var skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
	skinnedMeshRenderer = skinnedMeshRenderer?skinnedMeshRenderer:GetComponentInChildren<SkinnedMeshRenderer>();
	Material mat = skinnedMeshRenderer?skinnedMeshRenderer.material:null;
	// Without a material that has _Color, the fade is skipped and _isOpaque is left unchanged.
	bool canFade = mat && mat.HasProperty("_Color");
	if(canFade && _isOpaque)
		{
		float t = 0;
			// t grows by deltaTime / time each frame, so the fade lasts about `time` seconds. For
			// example, 0.5 s at 60 fps takes roughly 30 frames to go from alpha 1 to 0.5.
			while (t <= 1.0f)
			{
			Color newColor = new Color(mat.color.r,
										mat.color.g,
										mat.color.b,

										Mathf.Lerp(1.0f,0.5f,t));
			
			mat.color = newColor;
			yield return null;
			t += Time.deltaTime / time;
			}
			_isOpaque = false;
		}
}

IEnumerator COR_FadeIn(float time)
{
	var skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
	skinnedMeshRenderer = skinnedMeshRenderer?skinnedMeshRenderer:GetComponentInChildren<SkinnedMeshRenderer>();
	Material mat = skinnedMeshRenderer?skinnedMeshRenderer.material:null;
	bool canFade = mat && mat.HasProperty("_Color");
	// The fade-in runs only after a fade-out has left the material translucent. Otherwise Appear
	// changes nothing.
	if(canFade && !_isOpaque)
		{
		float t = 0;
			while (t <= 1.0f)
			{
			Color newColor = new Color(mat.color.r,
										mat.color.g,
										mat.color.b,

										Mathf.Lerp(0.5f,1.0f,t));
			
			mat.color = newColor;
			yield return null;
			t += Time.deltaTime / time;
			}
			_isOpaque = true;
		}
}

	public void SetCurrentSpeed(float newSpeed)
	{
		CurrentSpeed = newSpeed;
		// A zero speed also clears the speed modifier.
		if (CurrentSpeed == 0)
		_CurrentSpeedModifier = 0;

	}	

}

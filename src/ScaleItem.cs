/*
 * Grows a menu item to scaleFactor times its start size while it is selected and shrinks it back
 * when it is deselected. OnSelect and OnDeselect only latch flags. Update turns a flag into a
 * coroutine once no coroutine is running, so a deselect that arrives during the scale-up is kept
 * and the shrink starts right after. While IsBlocked is set, selects are ignored and clicks play
 * the error sound. SceneLocker sets IsBlocked together with disabling the component, and the
 * component's OnDisable then restores the start size.
 */
using UnityEngine;
using System.Collections;

public class ScaleItem : UiBaseItem
{
	private bool _IsBlocked;

	private bool _IsCorRunning;
	private bool _IsScaled;

	private Vector3 _OriginalScale;

	public float scaleFactor = 1.2f;
	public float scaleDuration = 0.3f;

	private bool _WasOnSelect;
	private bool _WasOnDeselect;

	public bool IsBlocked
	{
		get
		{
			return _IsBlocked;
		}
		set
		{
			_IsBlocked = value;
		}
	}

	private void Awake()
	{
		// Captured once, before a lock can disable the item; every scale step and Reset returns to this value.
		_OriginalScale = transform.localScale;
	}

	public override void OnClick()
	{
		if (!IsBlocked)
		{
			base.OnClick();

		}
		else
		{
			Singleton<GameMenu>.Instance.PlayErrorAudio();
		}
	}

	public override void OnSelect()
	{
		if (!IsBlocked)
		{
			base.OnSelect();
			_WasOnDeselect = false;
			_WasOnSelect = true;
		}
	}

	public override void OnDeselect()
	{
		base.OnDeselect();
		_WasOnSelect = false;
		_WasOnDeselect = true;
	}

	IEnumerator COR_ScaleObjectUp()
	{
		_IsCorRunning = true;
		float elapsedTime = 0.0f;
		float time = scaleDuration;
		Vector3 endScale = _OriginalScale * scaleFactor;

		while (elapsedTime < time)
		{
			// Each frame moves the fraction t of the remaining gap, so the first frame (t = 0)
			// changes nothing. With scaleDuration 0.3 and a 0.1 s frame, t is about 0.33, so a
			// scale of 1 becomes about 1.07 on its way to 1.2.
			float t = (elapsedTime / time);

			transform.localScale = Vector3.Lerp(transform.localScale, endScale, t);

			elapsedTime += Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}

		_IsCorRunning = false;
		_IsScaled = true;
	}

	IEnumerator COR_Reset()
	{
		_IsCorRunning = true;
		float elapsedTime = 0.0f;
		float time = scaleDuration;
		Vector3 endScale = _OriginalScale;

		while (elapsedTime < time)
		{
			float t = (elapsedTime / time);

			transform.localScale = Vector3.Lerp(transform.localScale, endScale, t);

			elapsedTime += Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}

		_IsCorRunning = false;
		_IsScaled = false;
	}

	void Update()
	{
		if (_WasOnSelect && !_IsCorRunning && !_IsScaled)
		{
			StartCoroutine(COR_ScaleObjectUp());
			_WasOnSelect = false;
		}
		else if (_WasOnDeselect && !_IsCorRunning && _IsScaled)
		{
			StartCoroutine(COR_Reset());
			_WasOnDeselect = false;
		}
	}

	void OnDisable()
	{
		Reset();
	}

	private void Reset()
	{
		// Disabling a behaviour does not stop its coroutines.
		StopAllCoroutines();
		_IsCorRunning = false;
		_WasOnSelect = false;
		_WasOnDeselect = false;
		_IsScaled = false;
		transform.localScale = _OriginalScale;
	}

}

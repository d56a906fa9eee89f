/*
 * Handles consumable items every frame. During the attack phase, with no GUI open, grenade and
 * slow-motion input consume items from the player stats, and grenades have a cooldown. When an
 * item is missing, it plays an error sound and shows a fading alert text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using AlviLix.BasicApi;

public class ExtraItemController : MonoBehaviour {

	public TextMesh AlertText;
	public GameObject ErrorAudio;
	public float TextShowDuration = 2.0f;
	public float GrenadeCoolDawn = 2.0f;

	GrenadeController _GrenadeController;
	SlowFastMotionEffect _SlowFastMotionEffect;
	PlayerStats _PlayerStats;
	MeshRenderer _AlertTextMeshRenderer;

	bool _IsTextShowwing;
	float _TimeStamp;

	void Awake()
	{
		_GrenadeController = GetComponent<GrenadeController>();
		_SlowFastMotionEffect = GetComponent<SlowFastMotionEffect>();

	}


	void UseItem()
	{
		// Stats are read again every frame, so a replaced PlayerStats object is picked up.
		_PlayerStats = Singleton<GameSettings>.Instance.PlayerStats;

		if(!Singleton<GameController>.Instance.IsAnyGUIActive)
			{
			UseGrenade();
			UseTimeToken();
			}
	}

	/// <summary>
	/// Public entry for other code. It shows the text only during the attack phase.
	/// </summary>
	public void DisplayAlterText(string text)
	{
		if(Singleton<GameController>.Instance.IsAttackPhase)
			{
			AlertText.text = text;
			DisplayAlertText();
			}
	}

	void DisplayAlertText()
	{
		// Only one fade runs at a time. A new message during a fade replaces the text but does not
		// restart the timer.
		if(!_IsTextShowwing)
			{
			StartCoroutine(COR_FadeAlertText());
			}
	}


	void UseGrenade()
	{
		if(Singleton<GameController>.Instance.IsAttackPhase)
			{
			 // A throw at Time.time 10 with a 2 s cooldown sets _TimeStamp to 12, so presses
			 // before 12 fail here. The early return keeps the cooldown check below from firing on
			 // the same press.
			 if(Singleton<GameInput>.Instance.GrenadeThrowButton && _PlayerStats.GrenadeQuantity > 0 && Time.time >= _TimeStamp)
				{
				_TimeStamp = Time.time + GrenadeCoolDawn;
				_GrenadeController.SendThemToHell();
				_PlayerStats.GrenadeQuantity--;
				return;
				}
			else if(Singleton<GameInput>.Instance.GrenadeThrowButton && _PlayerStats.GrenadeQuantity <=0)
				{
				ErrorAudioPlay();
				AlertText.text = "No Grenades";
				DisplayAlertText();

				}
			// A press during cooldown with grenades left only plays the error sound, without alert
			// text.
			if(Singleton<GameInput>.Instance.GrenadeThrowButton && Time.time <= _TimeStamp && _PlayerStats.GrenadeQuantity > 0 )
				{
				ErrorAudioPlay();
				}
			}

	}


	void UseTimeToken()
	{
		if(Singleton<GameController>.Instance.IsAttackPhase)
			{
			if(Singleton<GameInput>.Instance.SlowMotionButtonDown && _PlayerStats.SlowMotionTokken > 0)
				{
				_SlowFastMotionEffect.UseSlowMotionItem();
				_PlayerStats.SlowMotionTokken--;
				}
			else if(Singleton<GameInput>.Instance.SlowMotionButtonDown && _PlayerStats.SlowMotionTokken <= 0)
				{
				ErrorAudioPlay();
				AlertText.text = "No SlowToken";
				DisplayAlertText();
				}
			}
	}

	IEnumerator COR_FadeAlertText()
	{
		_IsTextShowwing = true;
		_AlertTextMeshRenderer = AlertText.GetComponent<MeshRenderer>();
		_AlertTextMeshRenderer.enabled = true;
		AlertText.color = new Color(AlertText.color.r, AlertText.color.g, AlertText.color.b, 1);
		float time = TextShowDuration;
		while (time > 0)
		{
			// Alpha drops by deltaTime per frame, so the text becomes invisible after about 1 s.
			// The loop still runs for TextShowDuration seconds (2 s by default), and the renderer
			// stays enabled afterward.
			AlertText.color =new Color(AlertText.color.r, AlertText.color.g, AlertText.color.b,
			AlertText.color.a -Time.deltaTime);
			time -= Time.deltaTime;
			yield return null;
		}
		_IsTextShowwing = false;
	}

	void ErrorAudioPlay()
	{
		Singleton<AudioManager>.Instance.Play(ErrorAudio, Singleton<GameSettings>.Instance.player.transform.position,1.0f);
	}

	// Update is called once per frame
	void Update ()
	{
		UseItem();

		

	}
}

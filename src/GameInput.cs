/*
 * Other scripts read the getters during the same frame the flags were set. Down flags use
 * GetKeyDown and are true for one frame per press, while AttackButton uses GetKey and stays true
 * while the key is held. SlowMotion, GrenadeThrow and Hud getters also combine a touch flag with
 * the key flag.
 */
using UnityEngine;
using System;

/// <summary>
/// Samples key input once per frame into fields. While no player exists, the one-frame presses are
/// cleared and the held attack value stays as it was.
/// </summary>
public class GameInput : Singleton<GameInput>
{
	private bool m_InteractButtonDown;
	private bool m_SlowMotionButtonDown;
	private bool m_BackButtonDown;
	private bool m_AttackButton;
	private bool m_ConsoleButton;
	private bool m_GrenadeThrowButton;
	private bool m_PauseButton;
	private bool m_HudButtonDown;


	public bool InteractButtonDown
	{
		get
		{
			return m_InteractButtonDown;
		}
	}

	public bool AttackButton
	{
		get
		{
			return m_AttackButton;
		}
	}

	private bool m_GrenadeThrowButtonTouch;

	public bool SlowMotionButtonDown
	{
		get
		{
			return m_SlowMotionButtonDown || m_SlowMotionButtonDownTouch;
		}
	}



	public bool BackButtonDown
	{
		get
		{
			return m_BackButtonDown;
		}
	}


	public bool ConsoleButton
	{
		get
		{
			return m_ConsoleButton;
		}
	}

	public bool GrenadeThrowButton
	{
		get
		{
			return m_GrenadeThrowButton || m_GrenadeThrowButtonTouch;
		}
	}

	public bool HudButtonDown
	{
		get
		{
			return m_HudButtonDown || m_HudButtonDownTouch;
		}
	}

	private bool m_SlowMotionButtonDownTouch;
	private bool m_HudButtonDownTouch;

	public bool PauseButton
	{
		get
		{
			return m_PauseButton;
		}
	}


	void Update()
	{
		// With no player, InputManagerJC is not read at all that frame.
		if (Singleton<GameSettings>.Instance.player == null)
		{
			m_BackButtonDown = m_SlowMotionButtonDown = m_InteractButtonDown = m_ConsoleButton = m_GrenadeThrowButton = m_PauseButton = m_HudButtonDown = false;
			return;
		}

		m_BackButtonDown = Input.GetKeyDown(InputManagerJC.Instance.buttonBack);
			m_SlowMotionButtonDown = Input.GetKeyDown(InputManagerJC.Instance.buttonB);
			m_InteractButtonDown = Input.GetKeyDown(InputManagerJC.Instance.buttonA);
			// Reads the same buttonA as InteractButtonDown but as held, so a press sets both flags
			// in its first frame.
			m_AttackButton = Input.GetKey(InputManagerJC.Instance.buttonA);
			m_ConsoleButton = Input.GetKeyDown(InputManagerJC.Instance.buttonLeftBumper);
			m_GrenadeThrowButton = Input.GetKeyDown(InputManagerJC.Instance.buttonY);
		m_PauseButton = Input.GetKeyDown(InputManagerJC.Instance.buttonStart);
        m_HudButtonDown = Input.GetKeyDown(InputManagerJC.Instance.buttonX);

    }

	void HandleTouchHandler(object sender, EventArgs e)
	{


	}
}

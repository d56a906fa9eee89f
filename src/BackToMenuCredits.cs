/*
 * On Start, calls the fade manager, unlocks the "end" achievement and, if the player was never
 * killed, "inviolable". BackToMenu hands control to the game controller.
 */
using AlviLix.BasicApi;
using UnityEngine;

public class BackToMenuCredits : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	    Singleton<GameSettings>.Instance.FadeManager.DoFade(0.01f, true);
	    Singleton<GameAchievements>.Instance.Unlock("end");

        if (Singleton<GameSettings>.Instance.Player.WasKilledEver == false)
	    {
	        Singleton<GameAchievements>.Instance.Unlock("inviolable");
	    }
	}

    public void BackToMenu()
    {
        Singleton<GameController>.Instance.LoadNextLevelOrOpenMenu(false);
    }

}

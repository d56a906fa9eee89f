/*
 * Fills the end-of-round stats panel and switches it between a success layout and a failure
 * layout. SetStats writes the four text labels, and RefreshPanel picks which buttons and images
 * are visible. The collider helpers turn the Button and the BoxCollider of the back, replay and
 * continue-from-wave buttons on or off together.
 */
using UnityEngine;
using UnityEngine.UI;


public class StatsPanel : MonoBehaviour
{

    public Text round,points,headshots,killedEnemies;

    public Image logo;

    public GameObject backToMenu;
    public GameObject replayButton,continueFromWaveButton;
    public GameObject continueButton;
    
    public GameObject dieImage,successImage;

	private void Start()
	{
		if (round == null || points == null || headshots == null || killedEnemies == null)
		{
            Debug.LogError("Stats ui text is not set! ");
		}
	}

    public void EnableCollidersOnButtons()
    {
        SetButtonsCollidersState(true);
    }

    public void DisableCollidersOnButtons()
    {
        SetButtonsCollidersState(false);
    }

    /// <summary>
    /// continueButton is not touched here, so its clicks stay as they are.
    /// </summary>
    private void SetButtonsCollidersState(bool state)
    {
        backToMenu.GetComponent<Button>().enabled = state;
        backToMenu.GetComponent<BoxCollider>().enabled = state;
        replayButton.GetComponent<Button>().enabled = state;
        replayButton.GetComponent<BoxCollider>().enabled = state;
        continueFromWaveButton.GetComponent<Button>().enabled = state;
        continueFromWaveButton.GetComponent<BoxCollider>().enabled = state;
    }

    public void RefreshPanel(bool success)
    {
        if (success)
        {
            replayButton.SetActive(false);
            continueButton.SetActive(true);
            continueFromWaveButton.SetActive(false);
            dieImage.SetActive(false);
            successImage.SetActive(true);

        }
        else {
            replayButton.SetActive(true);
            continueButton.SetActive(false);
            continueFromWaveButton.SetActive(true);
            dieImage.SetActive(true);
            successImage.SetActive(false);
        }
    }


    public void SetStats(int _round,int _maxRound, int _points,int _heads,int _enemies)
    {
        // Example: SetStats(3, 10, 250, 4, 12) gives "Round: 3/10", "Points: 250", "Headshots: 4"
        // and "Killed Enemies: 12". Headshots come before enemies in the argument order.
        round.text = "Round: " + _round + "/" + _maxRound; 

        points.text = "Points: " + _points.ToString();
        killedEnemies.text = "Killed Enemies: " + _enemies.ToString();
        headshots.text = "Headshots: " + _heads.ToString();
    }

}

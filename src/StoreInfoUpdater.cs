/*
 * Rewrites the store's cash, ammo, grenade and time-token labels every frame from the player's
 * stats, and does nothing until GameSettings has a PlayerStats.
 */
using UnityEngine;
using UnityEngine.UI;


using AlviLix.BasicApi;

//Aktuelisert Infos im Store
public class StoreInfoUpdater : MonoBehaviour
{
    public Text cashText;

    public Text ammoMagazines;
    public Text grenade;
    public Text timeToken;

    private void Update()
    {
        if (Singleton<GameSettings>.Instance.PlayerStats)
        {
            PlayerStats pStats = Singleton<GameSettings>.Instance.PlayerStats;

            // Each label is optional and is skipped when unassigned; cash of 120, for example,
            // shows as "120 $".
            if (cashText)
            {
                cashText.text = pStats.Cash.ToString() + " $";
            }

            if (ammoMagazines)
            {
                ammoMagazines.text = "Ammo: " + pStats.AmmoMagazines.ToString();
            }

            if (grenade)
            {
                grenade.text = "Grenade: " + pStats.GrenadeQuantity.ToString(); 
            }

            if (timeToken)
            {
                timeToken.text = "Time Token: " + pStats.SlowMotionTokken.ToString(); 
            }
        }
    }
}

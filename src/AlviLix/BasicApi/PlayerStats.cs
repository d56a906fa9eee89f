/*
 * Keeps the player's counts that other scripts read and change: an enemy's kill adds to
 * KilledEnemies, Points and cash, a headshot adds to Headshots, and the weapons read AmmoMagazines
 * as their spare magazines.
 */
using UnityEngine;

namespace AlviLix.BasicApi
{
    /// <summary>
    /// The player's cash, stock and score, on the player rig. Reset puts them back to the start values set in the
    /// inspector.
    /// </summary>
    public class PlayerStats : MonoBehaviour
    {
        public int startCash = 500;
        public int startAmmoMagazines = 2;
        public int startGrenadeQuantity = 1;
        public int startSlowMotionTokken = 1;

        public int Cash { get; private set; }
        public int AmmoMagazines { get; set; }
        public int GrenadeQuantity { get; set; }
        public int SlowMotionTokken { get; set; }
        public int Points { get; set; }
        public int Headshots { get; set; }
        public int KilledEnemies { get; set; }

        /// <summary>
        /// Resetting in Awake sets the start values before any script's Start can read them.
        /// </summary>
        private void Awake()
        {
            Reset();
        }

        public void AddCash(int amount)
        {
            Cash += amount;
        }

        /// <summary>
        /// No floor is kept, so subtracting more than Cash leaves it negative.
        /// </summary>
        public void SubCash(int amount)
        {
            Cash -= amount;
        }

        public void Reset()
        {
            Cash = startCash;
            AmmoMagazines = startAmmoMagazines;
            GrenadeQuantity = startGrenadeQuantity;
            SlowMotionTokken = startSlowMotionTokken;
            // The score counts have no inspector start value and always go back to zero.
            Points = 0;
            Headshots = 0;
            KilledEnemies = 0;
        }
    }
}

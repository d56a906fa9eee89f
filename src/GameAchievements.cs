/*
 * Achievement state lives both in the serialized list and in saved booleans keyed "achievement_"
 * plus uniqName. Start copies the saved values into the list, and Unlock writes to both places on
 * the first unlock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps per-achievement records looked up by uniqName. Unlock records an achievement once and saves
/// it; SetAchievementState loads the saved states at Start.
/// </summary>
public class GameAchievements : Singleton<GameAchievements>
{

	[Serializable]
	public class AchievementData
	{
		public string uniqName;
		private bool _WasUnlocked;

		public bool WasUnlocked
		{
			get
			{
				return _WasUnlocked;
			}

			set
			{
				_WasUnlocked = value;
			}
		}
	}


	public List<AchievementData> achievements;

	public void Unlock(string achievementUniqName)
	{
		AchievementData achievement = GetAchievement(achievementUniqName);
		if (achievement != null && !achievement.WasUnlocked)
		{
			achievement.WasUnlocked = true;
			SaveManager.SetBool("achievement_" + achievement.uniqName, true);
			Debug.Log("Achievement unlocked: " + achievement.uniqName);
		}
	}


	AchievementData GetAchievement(string name)
	{
		if (achievements != null)
		{
			// Find returns the first entry with a matching name, or null, so Unlock does nothing
			// for an unknown name.
			return achievements.Find(x => x.uniqName == name);
		}

		return null;

	}

	void SetAchievementState()
	{
		if (achievements != null)
		{
			achievements.ForEach(x => x.WasUnlocked = SaveManager.GetBool("achievement_" + x.uniqName, false));
		}
	}


	void Start()
	{
		SetAchievementState();
	}


}

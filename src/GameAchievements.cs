using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps per-achievement records looked up by uniqName. Unlock and SetAchievementState have empty
/// bodies, so unlocking changes no state.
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
		
	}


	/// <summary>
	/// Returns null when the list is unset or no entry matches, and the first match when names
	/// repeat.
	/// </summary>
	AchievementData GetAchievement(string name)
	{
		if (achievements != null)
		{
			return achievements.Find(x => x.uniqName == name);
		}

		return null;

	}

	void SetAchievementState()
	{

	}


	void Start()
	{
		SetAchievementState();
	}


}

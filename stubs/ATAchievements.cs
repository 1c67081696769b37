// Stand-in for the platform achievements plug-in (ATAchievements): AchieveThat records, by ID, the
// steps and state that the game sends, where the platform would show them.
using System.Collections.Generic;
using UnityEngine;

namespace ATAchievements
{
	public class Achievement
	{
		public enum TYPE { STANDARD, INCREMENTAL }
		public enum STATE { LOCKED, UNLOCKED }

		public string ID = string.Empty;
		public TYPE Type;
		public STATE State;
		public int CurrentSteps;
		public int TotalSteps;
	}

	public class AchievementRecords
	{
		/// <summary>(host) What the platform holds, by ID.</summary>
		public Dictionary<string, Achievement> ByID = new Dictionary<string, Achievement>();

		Achievement Record(string id)
		{
			if (!ByID.ContainsKey(id)) ByID[id] = new Achievement { ID = id };
			return ByID[id];
		}

		public void SetSteps(string id, int steps)
		{
			Record(id).CurrentSteps = steps;
		}

		public void Unlock(string id)
		{
			Record(id).State = Achievement.STATE.UNLOCKED;
		}
	}

	public class AchieveThat : MonoBehaviour
	{
		static AchieveThat Instance;

		public AchievementRecords Achievements = new AchievementRecords();

		public static AchieveThat Get()
		{
			return Instance;
		}

		void Awake()
		{
			Instance = this;
		}
	}
}

/*
 * Holds a player's saved progress (campaigns with their battles, achievements, kill totals and a
 * modification time), and Merge folds a second save into it. Merging only raises values: flags are
 * ORed, and counts and times take the maximum. Entries found only in the other save are added as
 * the same objects.
 */
using System;
using System.Collections.Generic;
using ATAchievements;

/// <summary>
/// The player's progress, saved as XML by CYEGameStateController.
/// </summary>
[Serializable]
public class CYEGameState {

	public List<CYECampaignState> VisitedCampaigns = new List<CYECampaignState>();

	public List<Achievement> Achievements = new List<Achievement>();

	public CYEGameStatistics GlobalStatistics = new CYEGameStatistics();

	public long ModifiedTime;

	public bool IsStartFromMap;
	public bool CanShowGoalsOnStart;

	/// <summary>
	/// Folds another save of the same player in, keeping the further progress of each.
	/// </summary>
	public bool Merge(CYEGameState other) {
		// A null save changes nothing and returns false; every other call returns true.
		if (other == null) {
			return false;
		}

		foreach (CYECampaignState otherCampaign in other.VisitedCampaigns) {
			// Campaigns, battles and achievements are matched by their IDs; with no match the
			// other's own object is added, so both states then hold it.
			CYECampaignState campaign = VisitedCampaigns.Find(c => c.NameID == otherCampaign.NameID);
			if (campaign == null) {
				VisitedCampaigns.Add(otherCampaign);
				continue;
			}

			campaign.IsUnlocked |= otherCampaign.IsUnlocked;
			campaign.IsFinished |= otherCampaign.IsFinished;
			// Example: 5 respect points here and 8 in the other give 8; a lower value never
			// replaces a higher one.
			campaign.RespectPoints = Math.Max(campaign.RespectPoints, otherCampaign.RespectPoints);
			campaign.BeerCount = Math.Max(campaign.BeerCount, otherCampaign.BeerCount);

			foreach (CYEBattleState otherBattle in otherCampaign.VisitedBattles) {
				CYEBattleState battle = campaign.VisitedBattles.Find(b => b.NameID == otherBattle.NameID);
				if (battle == null) {
					campaign.VisitedBattles.Add(otherBattle);
				} else {
					battle.WasWon |= otherBattle.WasWon;
				}
			}
		}

		GlobalStatistics.TotalSingleKills = Math.Max(GlobalStatistics.TotalSingleKills, other.GlobalStatistics.TotalSingleKills);
		GlobalStatistics.TotalMultiKills = Math.Max(GlobalStatistics.TotalMultiKills, other.GlobalStatistics.TotalMultiKills);

		foreach (Achievement otherAchievement in other.Achievements) {
			Achievement achievement = Achievements.Find(a => a.ID == otherAchievement.ID);
			if (achievement == null) {
				Achievements.Add(otherAchievement);
				continue;
			}

			achievement.CurrentSteps = Math.Max(achievement.CurrentSteps, otherAchievement.CurrentSteps);
			// A LOCKED state in the other save never relocks an achievement unlocked here.
			if (otherAchievement.State == Achievement.STATE.UNLOCKED) {
				achievement.State = Achievement.STATE.UNLOCKED;
			}
		}

		// The later of the two times wins, so the merged state counts as at least as new as either
		// save.
		ModifiedTime = Math.Max(ModifiedTime, other.ModifiedTime);

		return true;
	}
}

using System.Collections.Generic;

/// <summary>
/// The saved progress of one campaign; NameID is its story map scene.
/// </summary>
public class CYECampaignState {
	public string NameID = string.Empty;

	public bool IsUnlocked;
	public bool IsJustUnlocked;

	public bool IsFinished;
	public bool IsJustFinished;

	public int RespectPoints;
	public int BeerCount;

	public List<CYEBattleState> VisitedBattles = new List<CYEBattleState>();
}

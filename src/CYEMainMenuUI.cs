using UnityEngine;

public class CYEMainMenuUI : MonoBehaviour {

	static CYEMainMenuUI Instance;

	public static CYEMainMenuUI Get() {
		return Instance;
	}

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// The game state changed under the menu, as after a cloud merge: the menu shows it again.
	/// </summary>
	public void OnStateUpdate() {
		foreach (CYECampaignState campaignState in CYEGameStateController.Get().GameState.VisitedCampaigns) {
			Debug.Log("Menu: " + campaignState.NameID + (campaignState.IsUnlocked ? "" : " (locked)") + (campaignState.IsFinished ? " (finished)" : ""));
		}
	}
}

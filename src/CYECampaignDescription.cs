using UnityEngine;

/// <summary>
/// Its GameObject's name is the campaign's story map scene. Its battles are in a CYEBattlesList on the
/// same GameObject.
/// </summary>
public class CYECampaignDescription : MonoBehaviour {
	public CYEBattleDescription RequiredWinBattleToUnlock;
	public CYEBattleDescription RequiredWinBattleToFinish;
	public CYEBattleDescription FirstBattleToPlay;
}

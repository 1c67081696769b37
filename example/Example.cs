// The start: a console program that does the engine's part on the stand-in engine. It adds the
// CYEGAMESTATE prefab, builds a battle scene, runs frames with a pad and the mouse, and quits.
using UnityEngine;
using ATAchievements;

public static class Example {

	/// <summary>
	/// The Resources prefab that CYEGameStateController.Get() instantiates, with two campaigns: the
	/// second unlocks when the last battle of the first is won.
	/// </summary>
	public static CYEGameStateController AddGameStatePrefab() {
		GameObject prefab = new GameObject("CYEGAMESTATE");
		CYEGameStateController controller = prefab.AddComponent<CYEGameStateController>();
		controller.CampaignsList = new GameObject("Campaigns").AddComponent<CYECampaignsList>();

		CYECampaignDescription part1 = AddCampaign(controller.CampaignsList, "campaign_part1", "battle_1_1", "battle_1_2");
		CYECampaignDescription part2 = AddCampaign(controller.CampaignsList, "campaign_part2", "battle_2_1", "battle_2_2");
		part2.RequiredWinBattleToUnlock = part1.RequiredWinBattleToFinish;

		Resources.Add("CYEGAMESTATE", prefab);
		return controller;
	}

	static CYECampaignDescription AddCampaign(CYECampaignsList list, string storyMapScene, params string[] battleScenes) {
		GameObject campaignObject = new GameObject(storyMapScene);
		CYECampaignDescription campaign = campaignObject.AddComponent<CYECampaignDescription>();
		CYEBattlesList battles = campaignObject.AddComponent<CYEBattlesList>();
		foreach (string battleScene in battleScenes) {
			battles.Battles.Add(new GameObject(battleScene).AddComponent<CYEBattleDescription>());
		}
		campaign.FirstBattleToPlay = battles.Battles[0];
		campaign.RequiredWinBattleToFinish = battles.Battles[battles.Battles.Count - 1];
		list.Campaigns.Add(campaign);
		return campaign;
	}

	/// <summary>
	/// A battle scene: the world with its camera, a human army for each player, the platform
	/// controller and the platform's achievements.
	/// </summary>
	public static CYEWorldController BuildBattleScene() {
		Application.LoadLevel("battle_1_1");

		CYEWorldController world = new GameObject("World").AddComponent<CYEWorldController>();
		world.MainCamera = new GameObject("Main Camera").AddComponent<CYECameraController>();

		new GameObject("Army PLAYER1").AddComponent<CYEHumanArmyController>().Player = CYE_PLAYER.PLAYER1;
		new GameObject("Army PLAYER2").AddComponent<CYEHumanArmyController>().Player = CYE_PLAYER.PLAYER2;

		new GameObject("Platform").AddComponent<CYEPlatformController>();
		new GameObject("AchieveThat").AddComponent<AchieveThat>();
		return world;
	}

	static void Frames(int count) {
		for (int i = 0; i < count; ++i) {
			Application.RunFrame(0.5f);
		}
		foreach (CYEHumanArmyController army in CYEWorldController.Get().HumanArmyControllers) {
			Debug.Log("[example] " + army.Player + " plays with " + army.InputController.GetType());
		}
	}

	public static void Main() {
		AddGameStatePrefab();
		BuildBattleScene();

		CYEGameStateController controller = CYEGameStateController.Get();
		if (controller.State.ModifiedTime > 0) {
			Debug.Log("[example] Save loaded from " + controller.GetSaveDir() + ", written " + new System.DateTime(controller.State.ModifiedTime));
		} else {
			Debug.Log("[example] No save in " + controller.GetSaveDir() + ": a new game");
		}

		Debug.Log("[example] Frames");
		Frames(2);

		Debug.Log("[example] A pad is connected and its A button held");
		Input.SetJoystickNames("Xbox Wireless Controller");
		Input.SetButton("P1_A", true);
		Frames(3);
		Input.SetButton("P1_A", false);

		Debug.Log("[example] A mouse click");
		Input.ClickMouse(0);
		Frames(1);

		Debug.Log("[example] Quit");
		Application.Quit();
		Debug.Log("[example] Saved, written " + new System.DateTime(controller.State.ModifiedTime));
	}
}

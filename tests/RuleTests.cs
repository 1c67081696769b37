/*
 * Pins down the rules the jobs rest on: how two saved states merge, how campaigns unlock and
 * finish, when uploads reach the cloud, when achievements are sent, how often the store is read
 * and how pads are given to players. Tests build state by hand or through
 * Example.BuildBattleScene, step frames, then read the controller, Cloud.Stored or the achievement
 * records.
 */
using System.IO;
using System.Linq;
using ATAchievements;
using Trollpants.CloudOnce;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on.
/// </summary>
public class RuleTests : GameTest {

	[Fact]
	public void MergeKeepsTheFurtherProgressOfBoth() {
		// Both states hold campaign_part1 with the same two battles, each won in one state and not
		// in the other. The merge must leave both won, keep the larger value of each counter and
		// add whatever only other has.
		CYEGameState state = new CYEGameState { ModifiedTime = 5 };
		state.VisitedCampaigns.Add(Campaign("campaign_part1", "battle_1_1"));
		state.VisitedCampaigns[0].VisitedBattles.Add(new CYEBattleState { NameID = "battle_1_2" });
		state.VisitedCampaigns[0].RespectPoints = 9;
		state.GlobalStatistics.TotalSingleKills = 20;
		state.Achievements.Add(new Achievement { ID = "A", CurrentSteps = 4 });
		CYEGameState other = new CYEGameState { ModifiedTime = 7 };
		other.VisitedCampaigns.Add(Campaign("campaign_part1", "battle_1_2"));
		other.VisitedCampaigns[0].VisitedBattles.Add(new CYEBattleState { NameID = "battle_1_1" });
		other.VisitedCampaigns[0].IsFinished = true;
		other.VisitedCampaigns[0].BeerCount = 3;
		other.VisitedCampaigns.Add(Campaign("campaign_part2"));
		other.GlobalStatistics.TotalMultiKills = 6;
		other.Achievements.Add(new Achievement { ID = "A", CurrentSteps = 2, State = Achievement.STATE.UNLOCKED });
		other.Achievements.Add(new Achievement { ID = "B" });

		// Merging null returns false, while a real merge returns true.
		Assert.False(state.Merge(null));
		Assert.True(state.Merge(other));

		CYECampaignState part1 = state.VisitedCampaigns[0];
		Assert.Equal(new[] { "campaign_part1", "campaign_part2" }, state.VisitedCampaigns.Select(c => c.NameID));
		Assert.True(part1.VisitedBattles.All(b => b.WasWon));
		Assert.Equal(2, part1.VisitedBattles.Count);
		Assert.True(part1.IsFinished);
		// Worked: respect is 9 against 0, so it stays 9, and beer is 0 against 3, giving 3.
		// Achievement A keeps 4 steps but takes other's UNLOCKED state, and ModifiedTime becomes
		// 7.
		Assert.Equal((9, 3), (part1.RespectPoints, part1.BeerCount));
		Assert.Equal((20f, 6f), (state.GlobalStatistics.TotalSingleKills, state.GlobalStatistics.TotalMultiKills));
		Assert.Equal((4, Achievement.STATE.UNLOCKED), (state.Achievements[0].CurrentSteps, state.Achievements[0].State));
		Assert.Equal(2, state.Achievements.Count);
		Assert.Equal(7, state.ModifiedTime);
	}

	[Fact]
	public void CampaignsUnlockAndFinishByBattlesWonElsewhere() {
		Example.BuildBattleScene();
		CYEGameStateController controller = CYEGameStateController.Get();
		// With only campaign_part2 listing battle_1_2 as won, part2 stays locked.
		controller.State.VisitedCampaigns.Add(Campaign("campaign_part2", "battle_1_2"));
		controller.UpdateCurrentCampaign("campaign_part2");
		Assert.False(controller.CurrentCampaign.IsUnlocked);

		// Once campaign_part1 also lists battle_1_2 as won and battle_2_1 is loaded, the call with
		// no argument is expected to pick campaign_part2 from that level. It should unlock it as
		// just unlocked, finish campaign_part1 and unlock CENTER_OF_GENERIA.
		controller.State.VisitedCampaigns.Add(Campaign("campaign_part1", "battle_1_2"));
		Application.LoadLevel("battle_2_1");
		controller.UpdateCurrentCampaign();

		Assert.Equal("campaign_part2", controller.CurrentCampaign.NameID);
		Assert.True(controller.CurrentCampaign.IsUnlocked && controller.CurrentCampaign.IsJustUnlocked);
		Assert.True(controller.State.VisitedCampaigns.Single(c => c.NameID == "campaign_part1").IsFinished);
		Assert.Equal(Achievement.STATE.UNLOCKED, AchieveThat.Get().Achievements.ByID["CENTER_OF_GENERIA"].State);

		// A name outside the campaign list falls back to none_campaign_map. With no CampaignsList
		// at all the call returns false.
		controller.UpdateCurrentCampaign("some_other_map");
		Assert.Equal("none_campaign_map", controller.CurrentCampaign.NameID);

		controller.CampaignsList = null;
		Assert.False(controller.UpdateCurrentCampaign("campaign_part1"));
	}

	/// <summary>
	/// Shared cloud setup: Android with a persistent path under the given home.
	/// </summary>
	static void OnAndroid(string home) {
		Application.platform = RuntimePlatform.Android;
		Application.persistentDataPath = home + "/files";
	}

	[Fact]
	public void NothingIsUploadedBeforeACloudLoadUnlessForcedAndANewPlayerClosesTheGate() {
		OnAndroid(Home);
		Cloud.SignIn("p1");
		CYEGameStateController controller = CYEGameStateController.Get();
		// A signed-in player's first plain SaveState uploads nothing. ForceSaveInCloud lets the
		// upload through.
		controller.SaveState();
		Assert.False(Cloud.Stored.ContainsKey("p1"));

		controller.ForceSaveInCloud = true;
		controller.SaveState();
		Assert.True(Cloud.Stored.ContainsKey("p1"));

		// Switching to p2 closes the gate again. After p1's text is loaded as p2's cloud save,
		// p2's stored text is expected to differ from p1's.
		Cloud.SignIn("p2");
		controller.SaveState();
		Assert.False(Cloud.Stored.ContainsKey("p2"));

		Cloud.Stored["p2"] = Cloud.Stored["p1"];
		Cloud.Storage.Load();
		Assert.NotEqual(Cloud.Stored["p1"], Cloud.Stored["p2"]);

		// A new player p3 again uploads nothing on a plain save.
		Cloud.SignIn("p3");
		controller.SaveState();
		Assert.False(Cloud.Stored.ContainsKey("p3"));
	}

	[Fact]
	public void TheStatesAchievementsAreSentOncePerPlayer() {
		OnAndroid(Home);
		Example.BuildBattleScene();
		Cloud.SignIn("p1");
		CYEGameStateController controller = CYEGameStateController.Get();
		controller.State.Achievements.Add(new Achievement { ID = "STANDARD", State = Achievement.STATE.UNLOCKED });
		controller.State.Achievements.Add(new Achievement { ID = "DONE", Type = Achievement.TYPE.INCREMENTAL, CurrentSteps = 10, TotalSteps = 10 });
		controller.State.Achievements.Add(new Achievement { ID = "HALF", Type = Achievement.TYPE.INCREMENTAL, CurrentSteps = 5, TotalSteps = 10 });
		controller.ForceSaveInCloud = true;
		// Expected records: STANDARD goes out as unlocked, DONE (10 of 10) is expected as 11, and
		// HALF goes out at 5. Raising HALF to 6 is not sent again for p1.
		controller.SaveState();
		controller.State.Achievements[2].CurrentSteps = 6;
		controller.SaveState();

		AchievementRecords sent = AchieveThat.Get().Achievements;
		Assert.Equal(Achievement.STATE.UNLOCKED, sent.ByID["STANDARD"].State);
		Assert.Equal(11, sent.ByID["DONE"].CurrentSteps);
		Assert.Equal(5, sent.ByID["HALF"].CurrentSteps);

		// A new player p2 gets the achievements sent afresh, so HALF arrives at 6.
		Cloud.SignIn("p2");
		controller.ForceSaveInCloud = true;
		controller.SaveState();
		Assert.Equal(6, sent.ByID["HALF"].CurrentSteps);

		NewRun();
		// On a new run with Steam enabled, a complete incremental achievement is expected to show
		// as unlocked.
		Example.BuildBattleScene().gameObject.AddComponent<CYEPlatformController>().SteamEnabled = true;
		CYEGameStateController.Get().State.Achievements.Add(new Achievement { ID = "DONE", Type = Achievement.TYPE.INCREMENTAL, CurrentSteps = 10, TotalSteps = 10 });
		CYEGameStateController.Get().SaveState();
		Assert.Equal(Achievement.STATE.UNLOCKED, AchieveThat.Get().Achievements.ByID["DONE"].State);
	}

	[Fact]
	public void TheStoreIsPolledEveryThreeSeconds() {
		Example.BuildBattleScene();
		CYEPlatformController.Get().SoomlaEnabled = true;
		CYEGameStateController.Get();
		// The controller is started before the item is given. The later steps are split 2 then 1
		// so that the balance must not show before the third step.
		Frames(1, 1);
		Soomla.Store.StoreInventory.GiveItem("premium_status_ID", 1);

		Frames(2, 1);
		Assert.True(CYEGameStateController.Get().IsFreeAccount());

		Frames(1, 1);
		Assert.True(CYEGameStateController.Get().IsPremiumAccount());
	}

	static CYEHumanArmyController Army(CYE_PLAYER player) {
		return CYEWorldController.Get().HumanArmyControllers.Single(a => a.Player == player);
	}

	[Fact]
	public void PadsGoToOnePlayerEachAndOnlyTheFirstTwoSlotsCount() {
		Example.BuildBattleScene();
		// Only the first two joystick slots count, so a pad in slot three pressing P3_A leaves
		// player 1 on mouse and keyboard.
		Input.SetJoystickNames("", "", "Pad C");
		Input.SetButton("P3_A", true);
		Frames(2);
		Assert.IsType<CYEMouseKeyboardInputController>(Army(CYE_PLAYER.PLAYER1).InputController);

		// P1_A takes pad 0 for player 1. P2_LT at 0.5 is not enough to claim pad 1, but a full 1
		// is.
		Input.SetJoystickNames("Pad A", "Pad B");
		Input.SetButton("P1_A", true);
		Input.SetAxis("P2_LT", 0.5f);
		Frames(4);
		Assert.Equal(0, Assert.IsType<CYEPadController>(Army(CYE_PLAYER.PLAYER1).InputController).PadID);
		Assert.IsType<CYEMouseKeyboardInputController>(Army(CYE_PLAYER.PLAYER2).InputController);

		Input.SetAxis("P2_LT", 1);
		Frames(2);
		CYEPadController pad2 = Assert.IsType<CYEPadController>(Army(CYE_PLAYER.PLAYER2).InputController);
		Assert.Equal((1, "P2_"), (pad2.PadID, pad2.InputPrefix));

		// Removing every joystick name leaves both pad controllers in place.
		Input.SetJoystickNames();
		Frames(4);
		Assert.Same(pad2, Army(CYE_PLAYER.PLAYER2).InputController);
		Assert.IsType<CYEPadController>(Army(CYE_PLAYER.PLAYER1).InputController);
	}

	[Fact]
	public void TheRememberedPadIsReclaimedAtStart() {
		// WasGamePadOn with LastFirstGamePadID 1 makes player 1 start on the second pad with
		// prefix P2_, and player 2 stays on mouse and keyboard.
		CYEGameStateController.Get().WasGamePadOn = true;
		CYEGameStateController.Get().LastFirstGamePadID = 1;
		Input.SetJoystickNames("Pad A", "Pad B");
		Example.BuildBattleScene();

		Frames(1);

		Assert.Equal("P2_", Assert.IsType<CYEPadController>(Army(CYE_PLAYER.PLAYER1).InputController).InputPrefix);
		Assert.IsType<CYEMouseKeyboardInputController>(Army(CYE_PLAYER.PLAYER2).InputController);
	}

	[Fact]
	public void ResetWithoutASaveFailsAndTheAndroidSaveDirIsBesideTheDataFolder() {
		// Without a save file, ResetGame returns false and the controller survives.
		Assert.False(CYEGameStateController.Get().ResetGame());
		Assert.True(CYEGameStateController.Get());

		Application.platform = RuntimePlatform.Android;
		// On Android the save dir sits beside the files folder: with /data/app/files its parent is
		// /data/app.
		Application.persistentDataPath = "/data/app/files";
		Assert.Equal("/data/app", Path.GetDirectoryName(CYEGameStateController.Get().GetSaveDir()));
	}
}

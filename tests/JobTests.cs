/*
 * Runs the game's controllers through whole jobs as a running game would, stepping the engine with
 * Frames and then checking the controller, the save file, Cloud.Stored or the achievement records.
 * Most tests get the state controller through CYEGameStateController.Get and change its State
 * before acting. Setting Application.platform to Android with a persistentDataPath under Home,
 * then signing into Cloud, is how the cloud save path is reached. NewRun is called between two
 * halves of a test so the second half sees what a later launch reads back.
 */
using System.IO;
using System.Linq;
using ATAchievements;
using I2.Loc;
using Trollpants.CloudOnce;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the scripts, run as the game runs them.
/// </summary>
public class JobTests : GameTest {

	[Fact]
	public void StartMakesTheControllerFromThePrefabAndLoadsTheSave() {
		// The last assertion expects the battle passed to Campaign to load back as won, so this
		// save gives the next run something to read.
		CYEGameStateController.Get().State.VisitedCampaigns.Add(Campaign("campaign_part1", "battle_1_1"));
		CYEGameStateController.Get().SaveState();
		string home = Home;

		// NewRun leaves a new Home behind. Deleting that folder and restoring the first run's
		// Home, with HOME pointed at it, lets the next Get find the save written above.
		NewRun();
		Directory.Delete(Home);
		Home = home;
		System.Environment.SetEnvironmentVariable("HOME", Home);
		// A controller already in the scene is expected to be destroyed by Get, which builds its
		// own copy under the same name and loads the save into it.
		GameObject sceneCopy = new GameObject("CYEGAMESTATE");
		sceneCopy.AddComponent<CYEGameStateController>();

		CYEGameStateController controller = CYEGameStateController.Get();

		Assert.False(sceneCopy);
		Assert.Equal("CYEGAMESTATE", controller.name);
		Assert.True(controller.State.VisitedCampaigns.Single().VisitedBattles.Single().WasWon);
	}

	[Fact]
	public void NotifySaveStateSavesAfterItsDelay() {
		CYEGameStateController controller = CYEGameStateController.Get();
		// With a delay of 1, nothing is written after the first frame. Two more frames later the
		// file exists and ModifiedTime has been stamped above zero.
		controller.NotifySaveState(1);
		Frames(1);
		Assert.False(File.Exists(SaveFile));

		Frames(2);

		Assert.True(File.Exists(SaveFile));
		Assert.True(controller.State.ModifiedTime > 0);
	}

	[Fact]
	public void DoMergeMergesOnTheNextFrameAndSaves() {
		CYEGameStateController controller = CYEGameStateController.Get();
		// Setting StateToMerge and then DoMerge asks for a merge on the next frame. After that
		// frame the flag is cleared, the campaign is in State and the save file holds the battle.
		controller.StateToMerge = new CYEGameState();
		controller.StateToMerge.VisitedCampaigns.Add(Campaign("campaign_part1", "battle_1_1"));
		controller.DoMerge = true;

		Frames(1);

		Assert.False(controller.DoMerge);
		Assert.Equal("campaign_part1", controller.State.VisitedCampaigns.Single().NameID);
		Assert.Contains("battle_1_1", File.ReadAllText(SaveFile));
	}

	[Fact]
	public void ResetGameDeletesTheSaveAndTheNextGetStartsAgain() {
		// Android with a persistent path plus a signed-in player turns on the cloud save, and
		// ForceSaveInCloud pushes the state into Cloud.Stored.
		Application.platform = RuntimePlatform.Android;
		Application.persistentDataPath = Home + "/files";
		Cloud.SignIn("player");
		CYEGameStateController controller = CYEGameStateController.Get();
		controller.State.VisitedCampaigns.Add(Campaign("campaign_part1"));
		controller.ForceSaveInCloud = true;
		controller.SaveState();
		// The upload and the file path are kept so the test can check what ResetGame removes and
		// what a later cloud load brings back.
		string cloudSave = Cloud.Stored["player"];
		string saveFile = SaveFile;

		// With a save present, ResetGame returns true, deletes the file and destroys this
		// controller. The next Get then makes a fresh one with an empty State.
		Assert.True(controller.ResetGame());

		Assert.False(File.Exists(saveFile));
		Assert.False(controller);
		Assert.NotSame(controller, CYEGameStateController.Get());
		Assert.Empty(CYEGameStateController.Get().State.VisitedCampaigns);

		// Restoring the old upload and loading from Cloud refills only the new controller. The
		// destroyed one keeps the State the reset emptied.
		Cloud.Stored["player"] = cloudSave;
		Cloud.Storage.Load();
		Assert.Single(CYEGameStateController.Get().State.VisitedCampaigns);
		Assert.Empty(controller.State.VisitedCampaigns);
	}

	[Fact]
	public void UpdateCurrentCampaignAddsTheFirstCampaignUnlocked() {
		CYEGameStateController controller = CYEGameStateController.Get();

		// On an empty State the call returns true, adds campaign_part1 as current and unlocked,
		// and writes it to the save file.
		Assert.True(controller.UpdateCurrentCampaign("campaign_part1"));

		Assert.Equal("campaign_part1", controller.CurrentCampaign.NameID);
		Assert.True(controller.CurrentCampaign.IsUnlocked);
		Assert.Contains("campaign_part1", File.ReadAllText(SaveFile));
	}

	[Fact]
	public void LoadCampaignLoadsTheFirstBattleUntilItIsWonThenTheStoryMap() {
		// A connected Photon session and a zero time scale show that loading a campaign goes
		// offline and restores normal speed.
		PhotonNetwork.connected = true;
		Time.timeScale = 0;
		CYEGameStateController controller = CYEGameStateController.Get();

		controller.LoadCampaign("campaign_part1");

		Assert.Equal("battle_1_1", Application.loadedLevelName);
		Assert.False(PhotonNetwork.connected);
		Assert.True(PhotonNetwork.offlineMode);
		Assert.Equal(1.0f, Time.timeScale);

		// Once battle_1_1 is won, the same call loads the campaign's map scene instead of the
		// battle. This second load runs with a CYELoadingScreenUI in the scene.
		controller.CurrentCampaign.VisitedBattles.Add(new CYEBattleState { NameID = "battle_1_1", WasWon = true });
		new GameObject("Loading").AddComponent<CYELoadingScreenUI>();
		controller.LoadCampaign("campaign_part1");

		Assert.Equal("campaign_part1", Application.loadedLevelName);
	}

	[Fact]
	public void AStoreBalanceMakesTheAccountPremiumAndTheTogglesFollow() {
		Example.BuildBattleScene();
		CYEPlatformController.Get().SoomlaEnabled = true;
		CYEToggleByAccountStatus forFree = new GameObject("ForFree").AddComponent<CYEToggleByAccountStatus>();
		CYEToggleByAccountStatus forPremium = new GameObject("ForPremium").AddComponent<CYEToggleByAccountStatus>();
		// forFree keeps the default status, which the final checks show is the free one.
		forPremium.AccountStatus = CYEGameStateController.AccountStatuses.PREMIUM;
		forPremium.UpdateState();
		Frames(1);
		Assert.True(CYEGameStateController.Get().IsFreeAccount());

		Soomla.Store.StoreInventory.GiveItem("premium_status_ID", 1);
		// Six frames give the store balance time to be read and the toggles time to follow.
		// RuleTests pins down the polling interval.
		Frames(6);

		Assert.True(CYEGameStateController.Get().IsPremiumAccount());
		Assert.False(forFree.gameObject.activeSelf);
		Assert.True(forPremium.gameObject.activeSelf);
	}

	[Fact]
	public void AchievementTotalsAreSentFromTheCampaignsAndKills() {
		Example.BuildBattleScene();
		CYEGameStateController controller = CYEGameStateController.Get();
		// Worked totals: respect points are 5 + 3 = 8 and beer is 7 + 1 = 8, with
		// none_campaign_map's 100 left out. Kills are 12 + 2.5 = 14.5, which the records are
		// expected to hold as 15.
		controller.State.VisitedCampaigns.Add(new CYECampaignState { NameID = "campaign_part1", RespectPoints = 5, BeerCount = 7 });
		controller.State.VisitedCampaigns.Add(new CYECampaignState { NameID = "campaign_part2", RespectPoints = 3, BeerCount = 1 });
		controller.State.VisitedCampaigns.Add(new CYECampaignState { NameID = "none_campaign_map", RespectPoints = 100 });
		controller.State.GlobalStatistics.TotalSingleKills = 12;
		controller.State.GlobalStatistics.TotalMultiKills = 2.5f;

		controller.UpdateTotalRespectPointsForAchievementSteps();
		controller.UpdateTotalBeerForAchievementSteps();
		controller.SaveState();

		AchievementRecords sent = AchieveThat.Get().Achievements;
		Assert.Equal(8, sent.ByID["ABSOLUTE_BARBARISM"].CurrentSteps);
		Assert.Equal(8, sent.ByID["TAKE_CARE_OF_KEGS"].CurrentSteps);
		Assert.Equal(15, sent.ByID["GENERICIDE"].CurrentSteps);
	}

	[Fact]
	public void ProgressReachesAnotherDeviceThroughTheCloud() {
		Application.platform = RuntimePlatform.Android;
		Application.persistentDataPath = Home + "/files";
		Cloud.SignIn("player");
		// A campaign name containing quotes checks that the cloud text carries it back intact.
		CYEGameStateController.Get().State.VisitedCampaigns.Add(Campaign("say \"hi\"", "battle_1_1"));
		CYEGameStateController.Get().ForceSaveInCloud = true;
		CYEGameStateController.Get().SaveState();
		string cloudSave = Cloud.Stored["player"];

		// The second run has no local save, only the first run's upload stored for the same
		// player. Signing in after Get makes the controller load it and write it to the new save
		// file.
		NewRun();
		Application.platform = RuntimePlatform.Android;
		Application.persistentDataPath = Home + "/files";
		Cloud.Stored["player"] = cloudSave;
		CYEGameStateController controller = CYEGameStateController.Get();
		Cloud.SignIn("player");

		Assert.Equal("say \"hi\"", controller.State.VisitedCampaigns.Single().NameID);
		Assert.Contains("battle_1_1", File.ReadAllText(SaveFile));
	}

	[Fact]
	public void QuitSetsTheStartFlagsAndSavesToTheCloud() {
		Application.platform = RuntimePlatform.Android;
		Application.persistentDataPath = Home + "/files";
		Cloud.SignIn("player");
		Example.BuildBattleScene();
		CYEGameStateController.Get().State.IsStartFromMap = true;

		// Quitting is expected to clear IsStartFromMap, set CanShowGoalsOnStart, write the save
		// file and upload the state. The cloud text is checked for the serialized flag.
		Application.Quit();

		CYEGameState saved = CYEGameStateController.Get().State;
		Assert.False(saved.IsStartFromMap);
		Assert.True(saved.CanShowGoalsOnStart);
		Assert.True(File.Exists(SaveFile));
		Assert.Contains("CanShowGoalsOnStart>true", Cloud.Stored["player"]);
	}

	[Theory]
	[InlineData(RuntimePlatform.LinuxPlayer, "", typeof(CYEMouseKeyboardInputController))]
	[InlineData(RuntimePlatform.PS4, "", typeof(CYEPadController))]
	[InlineData(RuntimePlatform.Android, "", typeof(CYETouchInputController))]
	[InlineData(RuntimePlatform.Android, "Pad", typeof(CYEPadController))]
	public void StartPicksTheInputControllerByPlatform(RuntimePlatform platform, string pad, System.Type expected) {
		Application.platform = platform;
		// An empty pad string means no joystick names. A non-empty one gives a single pad, which
		// on Android is expected to win over touch.
		Input.SetJoystickNames(pad.Length > 0 ? new[] { pad } : new string[0]);
		CYEHumanArmyController army = new GameObject("Army").AddComponent<CYEHumanArmyController>();

		Frames(1, 0);

		Assert.IsType(expected, army.InputController);
	}

	[Fact]
	public void APadButtonTakesThePadAndAClickGivesTheMouseBack() {
		Example.BuildBattleScene();
		GameObject padHint = new GameObject("PadHint");
		// padHint is listed in a CYEForGamePadObjectsActivator, so its active state shows whether
		// the game believes a pad is in use.
		new GameObject("PadObjects").AddComponent<CYEForGamePadObjectsActivator>().Objects.Add(padHint);
		Frames(1);
		CYEHumanArmyController player1 = CYEWorldController.Get().HumanArmyControllers.First(a => a.Player == CYE_PLAYER.PLAYER1);
		// The pad name Xbox One Pad plus a press of P1_A is expected to give player 1 pad 0 with
		// prefix P1_, read as XBOX360, and to set WasGamePadOn.
		Input.SetJoystickNames("Xbox One Pad");
		Input.SetButton("P1_A", true);
		Frames(2);

		CYEPadController pad = Assert.IsType<CYEPadController>(player1.InputController);
		Assert.Equal(0, pad.PadID);
		Assert.Equal("P1_", pad.InputPrefix);
		Assert.Equal(CYEPadController.EGamepadType.XBOX360, pad.GamepadType);
		Assert.True(CYEGameStateController.Get().WasGamePadOn);
		Assert.True(padHint.activeSelf);

		// Changing the army's player is passed on to its pad controller.
		player1.ChangePlayer(CYE_PLAYER.PLAYER2);
		Assert.Equal(CYE_PLAYER.PLAYER2, pad.Player);
		player1.ChangePlayer(CYE_PLAYER.PLAYER1);

		// Releasing the button and clicking the mouse returns player 1 to mouse and keyboard and
		// hides the pad objects.
		Input.SetButton("P1_A", false);
		Input.ClickMouse(0);
		Frames(1);

		Assert.IsType<CYEMouseKeyboardInputController>(player1.InputController);
		Assert.False(CYEGameStateController.Get().WasGamePadOn);
		Assert.False(padHint.activeSelf);
	}

	[Fact]
	public void LocalizeOnEnableSetsTheTextOnceOrOnEveryEnable() {
		// Only English has this term. After the language changes to Deutsch, the key itself is
		// expected as the text.
		ScriptLocalization.Languages["English"] = new System.Collections.Generic.Dictionary<string, string> { { "Menu/Play", "Play" } };
		GameObject label = new GameObject("Label");
		label.AddComponent<Localize>().Term = "Menu/Play";
		Text text = label.AddComponent<Text>();
		label.SetActive(false);
		// The component is added while the object is inactive, so it acts on the next
		// SetActive(true). With the default OnlyOnce it is gone after that first enable.
		CYELocalizeOnEnable once = label.AddComponent<CYELocalizeOnEnable>();

		label.SetActive(true);
		Assert.Equal("Play", text.text);
		Assert.False(once);

		label.SetActive(false);
		CYELocalizeOnEnable everyTime = label.AddComponent<CYELocalizeOnEnable>();
		// With OnlyOnce false the component stays after enabling.
		everyTime.OnlyOnce = false;
		ScriptLocalization.CurrentLanguage = "Deutsch";
		label.SetActive(true);
		Assert.Equal("Menu/Play", text.text);
		Assert.True(everyTime);
	}

	[Fact]
	public void SettingsHoldOneOfEachAndTheFlagOffsetFollowsTheCamera() {
		Example.BuildBattleScene();
		// The expected y offset of -0.365 goes with this camera Multiplier of 2.5.
		CYEWorldController.Get().MainCamera.Multiplier = 2.5f;

		Vector3 offset = CYEMainConfig.Get().GraphicsSettings.GetDefaultFlagOffset();

		Assert.Equal(-0.365f, offset.y, 5);
		Assert.Equal(1.0f, CYEMainConfig.Get().GameplaySettings.GameSpeed);
		// CYEMainConfig.Get is expected to return the same instance on every call.
		Assert.Same(CYEMainConfig.Get(), CYEMainConfig.Get());
	}
}

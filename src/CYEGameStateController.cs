/*
 * Keeps the game's save state in one persistent controller. Get() builds the controller from a
 * resource prefab, loads the XML save file from disk and, on iOS and Android, attaches cloud
 * storage handlers and starts a cloud load. SaveState writes the state to the local file. When the
 * player is signed in and cloud sync is allowed, it also uploads a quote-escaped ASCII copy and
 * resends stored achievements once per player. Cloud results are unescaped, deserialized, merged
 * into the same state and saved back. LateUpdate runs delayed saves, requested merges and premium
 * polling. Campaign helpers match descriptions to visited records, derive unlock and finish flags
 * from won battles, and pick the scene to load.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using ATAchievements;

using Trollpants.CloudOnce;

public class CYEGameStateController : MonoBehaviour 
{
	/// <summary>
	/// Read through IsFreeAccount and IsPremiumAccount; a switch between the two values makes
	/// UpdateAccountStatus refresh every registered toggle controller.
	/// </summary>
	public enum AccountStatuses
	{
		FREE,
		PREMIUM
	}

	#region PRIVATE
	private bool WasFirstLateUpdate;

	/// <summary>
	/// Last cloud player ID seen by OnSignedInChanged. It starts empty, so the first sign-in that
	/// reports a non-empty ID resets the cloud sync flags.
	/// </summary>
	private string CloudSignedPlayerID = string.Empty;

	/// <summary>
	/// Gates most cloud-related logging; the SaveState header and the achievement-step logs print
	/// regardless.
	/// </summary>
	public bool ShowCloudDebug = true;



	/// <summary>
	/// Countdown in seconds that limits the kill-count achievement update in SaveState. LateUpdate
	/// subtracts at most 1/60 s per frame, so at 30 fps the 30-second wait takes about 60 real
	/// seconds.
	/// </summary>
	private float TimeToNextUpdateTotalKillsCount;

	/// <summary>
	/// Highest respect total already sent as achievement steps; only a larger total is sent again.
	/// It starts at zero for each controller instance.
	/// </summary>
	private int TotalRespectPointsInGame;
	/// <summary>
	/// Once set by a story-map call, further default calls skip the recount until a call with
	/// onceInStoryMap false clears it.
	/// </summary>
	private bool WasOnceInStorymapForUpdateTotalRespectPointsForAchievementSteps;

	/// <summary>
	/// Highest beer total already sent as achievement steps; only larger totals are sent.
	/// </summary>
	private int TotalBeerInGame;
	private bool WasOnceInStorymapForUpdateTotalBeerForAchievementSteps;



	/// <summary>
	/// Fed back into UpdateAccountStatus every LateUpdate, so once it is raised to PREMIUM it stays
	/// PREMIUM for the session.
	/// </summary>
	public AccountStatuses AccountStatus = AccountStatuses.FREE;
	/// <summary>
	/// Last status the toggle controllers were refreshed for; a difference from AccountStatus
	/// triggers a refresh.
	/// </summary>
	AccountStatuses PrevAccountStatus = AccountStatuses.FREE;
	#endregion

	#region PUBLIC
	/// <summary>
	/// The live save data; GameState returns this same object, and LoadState and ResetGame replace
	/// it.
	/// </summary>
	public CYEGameState State;
	/// <summary>
	/// Setting DoMerge makes the next LateUpdate merge StateToMerge (when set) into State, save,
	/// and clear both fields.
	/// </summary>
	public CYEGameState StateToMerge;
	public bool DoMerge;
	/// <summary>
	/// Gates cloud uploads in SaveState. It is set after a cloud save has been merged and cleared
	/// when the player ID changes, so a new account's cloud data is not overwritten before it is
	/// read.
	/// </summary>
	private bool WasFirstSuccessfullCloudLoad;
	/// <summary>
	/// Makes the bulk achievement resend in SaveState happen once, until OnSignedInChanged sees a
	/// different player ID.
	/// </summary>
	private bool WasSendAchievementStates;
	/// <summary>
	/// Lets SaveState upload to the cloud before any cloud load has finished; OnApplicationQuit
	/// sets it for the final save.
	/// </summary>
	public bool ForceSaveInCloud;

	[HideInInspector]
	public bool WasGamePadOn;

	[HideInInspector]
	public bool WasMainMenuShown;


	/// <summary>
	/// Set by UpdateCurrentCampaign to the visited-campaign record in play, or to the fallback
	/// record; ResetGame clears it.
	/// </summary>
	public CYECampaignState CurrentCampaign;

	/// <summary>
	/// Campaign descriptions whose GameObject names are matched against NameID values in the
	/// visited campaign records.
	/// </summary>
	public CYECampaignsList CampaignsList;

	/// <summary>
	/// Story map name recorded when LoadCampaign starts a battle, or when it loads the map without
	/// a loading screen.
	/// </summary>
	public string LastActiveCampaignMapNameID = string.Empty;
	#endregion

	#region PUBLIC
	/// <summary>
	/// TIME TO SAVE
	/// </summary>
	float TimeToSaveState = -1;
	#endregion

	#region PUBLIC
	/// <summary>
	/// UPDATE ACCOUNT STATUS
	/// </summary>
	[HideInInspector] public float TimeToNextCheckPremium;
	#endregion

	#region PUBLIC
	/// <summary>
	/// GAME PADS
	/// </summary>
	[HideInInspector] public int LastFirstGamePadID = -1;
	#endregion

	#region GetInstance
	static CYEGameStateController Instance;
	/// <summary>
	/// Set on application quit, so Get() no longer builds a new controller while the app shuts
	/// down.
	/// </summary>
	static bool WasDestroy = false;
	/// <summary>
	/// Returns the shared controller and builds it on first use. Unity's null comparison also
	/// treats a destroyed Instance as missing, so a controller destroyed by ResetGame is rebuilt on
	/// the next call.
	/// </summary>
	public static CYEGameStateController Get()
	{
		if ((Instance == null) && !WasDestroy)
		{


			GameObject gameState_object = GameObject.Find("CYEGAMESTATE");
			if (gameState_object)
			{
				// Destroy only takes effect at the end of the frame, so the reference is cleared
				// here to force a fresh prefab copy below rather than reusing the old scene
				// object.
				Destroy(gameState_object);
				gameState_object = null;
			}

			if (!gameState_object)
			{
				// Needs a "CYEGAMESTATE" resource whose root holds a CYEGameStateController.
				gameState_object = Instantiate(Resources.Load("CYEGAMESTATE")) as GameObject;
				gameState_object.name = "CYEGAMESTATE";
				DontDestroyOnLoad(gameState_object);
			}

			Instance = gameState_object.GetComponent<CYEGameStateController>();
			DontDestroyOnLoad(Instance);
			
			// Loads the local save before the cloud handlers are attached, so a later cloud result
			// merges into the disk state. If no file exists, State keeps whatever the instance
			// already holds.
			Instance.LoadState();
			#region CLOUD STORAGE
			switch (Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:
				case RuntimePlatform.Android:
					{
						if (Instance.ShowCloudDebug) Debug.Log("Prepare cloud storage");
						
						Cloud.OnNewCloudValues += Instance.OnNewCloudValues;
						Cloud.OnCloudLoadComplete += Instance.OnCloudLoadComplete;
						Cloud.OnSignedInChanged += Instance.OnSignedInChanged;
						// The handlers attached above receive the results of this load.
						Cloud.Storage.Load();

					}
					break;
			}
			#endregion
			
		}
		return Instance;
	}
	#endregion

	#region ON AWAKE
	void Awake() 
	{
	}
	#endregion


	#region ON CLOUD LOADED
	/// <summary>
	/// Handles a completed cloud load. On success, with a non-empty "save" value, it reverses the
	/// quote escaping from SaveState, deserializes, merges into GameState, marks the first cloud
	/// load as done, saves, and refreshes the main menu.
	/// </summary>
	void OnCloudLoadComplete(bool result)
	{	

		if(ShowCloudDebug) Debug.Log("OnCloudLoadComplete: " + result);

		if(result)
		{
			if (CloudVariables.save != string.Empty && CloudVariables.save != null)
			{
				// SaveState swapped every double quote for '|'; for example |1.0| becomes "1.0"
				// again before parsing.
				string xml = CloudVariables.save.Replace('|', '"');

				if (ShowCloudDebug) 
				{
					Debug.Log("CloudVariables.save:" + xml.Length);
					Debug.Log(xml);
				}

				XmlSerializer xmlSerializer_L = new XmlSerializer(typeof(CYEGameState));
				StringReader textReader_L = new StringReader(xml);
				// A null resolver keeps the reader from fetching external entities or DTDs named
				// in the cloud text.
				XmlReader xmlReader_L = XmlReader.Create(textReader_L, new XmlReaderSettings { XmlResolver = null });
				CYEGameState loadedState_L = (CYEGameState)xmlSerializer_L.Deserialize(xmlReader_L);

				if (loadedState_L != null)
				{
					// The merge result is only logged; the state is still marked loaded and saved
					// when it reports false.
					bool success_L = GameState.Merge(loadedState_L);

					if (ShowCloudDebug)	Debug.Log("Save merging success: " + success_L);

					WasFirstSuccessfullCloudLoad = true;

					// Now that the first cloud load is done, this save also uploads the merged
					// state when the player is signed in.
					SaveState();

					if (CYEMainMenuUI.Get())
					{
						CYEMainMenuUI.Get().OnStateUpdate();
					}
				}
				else
				{
					if (ShowCloudDebug)
					{
						Debug.Log("new state is null");
					}
				}
			}
		}
	}
	#endregion
	
	#region ON NEW CLOUD VALUES
	/// <summary>
	/// Same deserialize-merge-save path as OnCloudLoadComplete, run when the cloud reports changed
	/// keys; only the "save" key is handled and other keys are ignored.
	/// </summary>
	void OnNewCloudValues(string[] values)
	{
		if (values == null)
			return;

		if (ShowCloudDebug) Debug.Log("OnNewCloudValues: " + values.Length);

		foreach (string key in values)
		{
			if (key == "save")
			{
				if (CloudVariables.save != string.Empty && CloudVariables.save != null)
				{
					if (ShowCloudDebug) 
					{
						Debug.Log("OnNewCloudValues DESERIALIZE:" + CloudVariables.save.Length);
						Debug.Log(CloudVariables.save);
					}

					string xml = CloudVariables.save.Replace('|', '"');

					XmlSerializer xmlSerializer_L = new XmlSerializer(typeof(CYEGameState));
					StringReader textReader_L = new StringReader(xml);
					XmlReader xmlReader_L = XmlReader.Create(textReader_L, new XmlReaderSettings { XmlResolver = null });
					CYEGameState loadedState_L = (CYEGameState)xmlSerializer_L.Deserialize(xmlReader_L);

					if (loadedState_L != null)
					{
						bool success_L = GameState.Merge(loadedState_L);

						if (ShowCloudDebug)	Debug.Log("Save merging success: " + success_L);

						WasFirstSuccessfullCloudLoad = true;

						SaveState();

						if (CYEMainMenuUI.Get())
						{
							CYEMainMenuUI.Get().OnStateUpdate();
						}
					}
					else
					{
						if (ShowCloudDebug)
						{
							Debug.Log("new state is null");
						}
					}
				}
			}

		}
	}
	#endregion

	#region ON CLOUD SIGNED IN CHANGED
	/// <summary>
	/// Reacts to a change of player ID rather than to isSignedIn. A new account must finish its own
	/// cloud load (or a forced save) before uploads resume, and it gets the achievement resend
	/// again.
	/// </summary>
	void OnSignedInChanged(bool isSignedIn)
	{
		if(ShowCloudDebug) Debug.Log("OnSignedInChanged isSignedIn: " + isSignedIn);

		if(CloudSignedPlayerID != Cloud.PlayerID)
		{
			if (ShowCloudDebug) Debug.Log("CloudSignedPlayerID != Cloud.PlayerID");

			CloudSignedPlayerID = Cloud.PlayerID;

			WasFirstSuccessfullCloudLoad = false;

			ForceSaveInCloud = false;

			WasSendAchievementStates = false;
		}
	}
	#endregion


	#region ON APP IS QUIT
	/// <summary>
	/// Marks shutdown for Get(), resets the start-from-map and goal flags, and forces a final save
	/// that also uploads to the cloud when signed in.
	/// </summary>
	void OnApplicationQuit()
	{
		WasDestroy = true;

		if(GameState != null)
		{
			if(CYEWorldController.Get() && !CYEWorldController.IsStoryMap)
			{
				GameState.IsStartFromMap = false;
				GameState.CanShowGoalsOnStart = true;
			}
			else
			{
				GameState.IsStartFromMap = false;
				GameState.CanShowGoalsOnStart = true;
			}
		}


		ForceSaveInCloud = true;
		SaveState();
	}
	#endregion
	
	#region ON LATE UPDATE
	void LateUpdate() 
	{
		TimeToNextUpdateTotalKillsCount -= Mathf.Clamp(Time.unscaledDeltaTime, 0, 1.0f/60.0f);

		#region TIME TO SAVE
		// A value of -1 means no save is pending. NotifySaveState(1) leads to SaveState after
		// about one second of unscaled time, so the save also happens while Time.timeScale is 0.
		if (TimeToSaveState >= 0)
		{
			TimeToSaveState -= Time.unscaledDeltaTime;
			if (TimeToSaveState < 0)
			{
				SaveState();
				// SaveState already resets the timer; this keeps the idle value explicit.
				TimeToSaveState = -1;
			}
		}
		#endregion

		#region MERGE
		if (DoMerge)
		{
			if (StateToMerge != null)
			{
				// Merges into State directly, the same object GameState returns.
				Debug.Log("Game State merging result: " + State.Merge(StateToMerge));
			}
			SaveState();
			StateToMerge = null;
			DoMerge = false;
		}
		#endregion

		// Passes the current status back in, so this call only polls the store and refreshes the
		// toggles when the status changes.
		UpdateAccountStatus(AccountStatus);

		if (!WasFirstLateUpdate)
		{
			WasFirstLateUpdate = true;
		}
	}
	#endregion



	#region COMMON:
	#region SAVE STATE
	/// <summary>
	/// Stamps the modification time, updates kill achievements at most every 30 s, overwrites the
	/// local XML file, then may upload to the cloud and resend achievements. It always returns
	/// true; serialization or IO errors are thrown to the caller.
	/// </summary>
	public bool SaveState() 
	{
		Debug.Log("=== SaveState() ===");

		GameState.ModifiedTime = System.DateTime.Now.Ticks;

		if(AchieveThat.Get() && TimeToNextUpdateTotalKillsCount <= 0)
		{
			TimeToNextUpdateTotalKillsCount = 30.0f;

			Debug.Log("UpdateTotalKillsCount");

			// For example, 120 single kills plus 35 multi kills gives 155 steps for each of the
			// three kill achievements.
			float KillCount = GameState.GlobalStatistics.TotalSingleKills + GameState.GlobalStatistics.TotalMultiKills;
			
			AchieveThat.Get().Achievements.SetSteps("BOREDOM_EXTERMINATION", Mathf.CeilToInt(KillCount));
			AchieveThat.Get().Achievements.SetSteps("MONOTONY_CRUSHED", Mathf.CeilToInt(KillCount));
			AchieveThat.Get().Achievements.SetSteps("GENERICIDE", Mathf.CeilToInt(KillCount));

		}

		//-- STATE_1.0: SAVE WITH XML SERIALIZER ---------
		string dir = GetSaveDir();
			
		if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
			
		string fileName_L = Path.Combine(dir, "save");


		XmlSerializer xmlSerializer_L = new XmlSerializer(typeof(CYEGameState));

		// Opens with append set to false, so each save replaces the whole file.
		StreamWriter streamWriter_L = new StreamWriter(fileName_L, false, System.Text.Encoding.GetEncoding("UTF-8"));
		xmlSerializer_L.Serialize(streamWriter_L, GameState);
		
		streamWriter_L.Flush();
		
		streamWriter_L.Close();

		// A save just happened, so any delayed save requested through NotifySaveState is dropped.
		TimeToSaveState = -1;

		if(ShowCloudDebug) Debug.Log("Cloud.IsSignedIn: " + Cloud.IsSignedIn + ", WasFirstSuccessfullCloudLoad: " + WasFirstSuccessfullCloudLoad + ", ForceSaveInCloud: " + ForceSaveInCloud);

		// Uploads only when signed in and either a cloud load has been merged or the upload is
		// forced, and only on iOS and Android.
		if (Cloud.IsSignedIn)
		{
			if(WasFirstSuccessfullCloudLoad || ForceSaveInCloud)
			{
				
				switch (Application.platform)
				{
					case RuntimePlatform.IPhonePlayer:
					case RuntimePlatform.Android:

						string xml_L;

						using (MemoryStream ms = new MemoryStream ()) {
						    using (XmlWriter xmlWriter_L = XmlWriter.Create (ms, new XmlWriterSettings{ Encoding = new System.Text.ASCIIEncoding(), Indent = true, NewLineOnAttributes = true })) {
						    	xmlSerializer_L.Serialize(xmlWriter_L, GameState);
						        xml_L = System.Text.Encoding.ASCII.GetString (ms.ToArray ());
						    }
						}
								
						// Double quotes are stored in the cloud as '|'; both cloud handlers turn
						// them back before parsing.
						xml_L = xml_L.Replace('"', '|');

						if(ShowCloudDebug) 
						{
							Debug.Log("SERIALIZE:" + xml_L.Length);
							Debug.Log(xml_L);
						}


						CloudVariables.save = xml_L;


				        Cloud.Storage.Save();

						// Pushes every stored achievement to the achievement service once per
						// player ID, counting how many had progress.
						if(!WasSendAchievementStates && AchieveThat.Get())
						{
							int CountAchvAll = 0;

							int CountAchv = 0;

							WasSendAchievementStates = true;

							if(State.Achievements != null)
							{
								foreach(Achievement e in State.Achievements)
								{
									if(e != null && e.ID.Length > 0)
									{
										CountAchvAll++;

										if(e.Type == Achievement.TYPE.STANDARD)
										{
											if(e.State == Achievement.STATE.UNLOCKED)
											{
												AchieveThat.Get().Achievements.Unlock(e.ID);

												CountAchv++;
											}
										}
										else if(e.Type == Achievement.TYPE.INCREMENTAL)
										{
											if(e.CurrentSteps > 0)
											{
												if(e.CurrentSteps >= e.TotalSteps)
												{
													// A finished incremental achievement is sent as one
													// step more than it holds; for example CurrentSteps
													// 10 of TotalSteps 10 is sent as 11.
													AchieveThat.Get().Achievements.SetSteps(e.ID, e.CurrentSteps + 1);
												}
												else
												{
													AchieveThat.Get().Achievements.SetSteps(e.ID, e.CurrentSteps);
												}

												CountAchv++;
											}

										}
									}

								}
							}

							if(ShowCloudDebug) Debug.Log("Force Send all Achievents from State - Count:" + CountAchv + "/" + CountAchvAll);
						}

						break;

				}
				
			}
			
			
		}

		// Second resend path for when the platform controller reports Steam enabled. It shares
		// WasSendAchievementStates, so it is skipped when the mobile path already ran, and it
		// unlocks finished incremental achievements instead of setting steps.
		if (!WasSendAchievementStates && CYEPlatformController.Get() && CYEPlatformController.Get().SteamEnabled)
		{
			int CountAchvAll = 0;

			int CountAchv = 0;

			WasSendAchievementStates = true;

			if(State.Achievements != null)
			{
				foreach(Achievement e in State.Achievements)
				{
					if(e != null && e.ID.Length > 0)
					{
						CountAchvAll++;

						if(e.Type == Achievement.TYPE.STANDARD)
						{
							if(e.State == Achievement.STATE.UNLOCKED)
							{
								AchieveThat.Get().Achievements.Unlock(e.ID);
								
								CountAchv++;
							}
						}
						else if(e.Type == Achievement.TYPE.INCREMENTAL)
						{
							if(e.CurrentSteps > 0)
							{
								if(e.CurrentSteps >= e.TotalSteps)
								{
									AchieveThat.Get().Achievements.Unlock(e.ID);
								}
								else
								{ 
									AchieveThat.Get().Achievements.SetSteps(e.ID, e.CurrentSteps);
								}

								CountAchv++;
							}
							
						}
					}
				}
			}
		}

		//-------------------------------------------------

		return true;
	}
	#endregion

	#region NOTIFY SAVE STATE
	/// <summary>
	/// Requests a save after the given delay. A negative delay becomes 0, which saves on the next
	/// LateUpdate. Each call restarts the timer, so a burst of requests leads to one save after the
	/// last one.
	/// </summary>
	public void NotifySaveState(float time_to_save = 1)
	{
		TimeToSaveState = Mathf.Max(time_to_save, 0);
	}
	#endregion

	#region LOAD STATE
	/// <summary>
	/// Replaces State with the file contents. It returns false and leaves State unchanged when the
	/// folder or file is missing; a malformed file throws from Deserialize.
	/// </summary>
	public bool LoadState()
	{

		string dir = GetSaveDir();

		if (!Directory.Exists(dir))
			return false;

		string fileName_L = Path.Combine(dir, "save");
		
		if (!File.Exists(fileName_L))
			return false;


		using FileStream fs = File.Open(fileName_L, FileMode.Open);  
		
		if (fs == null || !fs.CanRead) return false;


		//-- STATE_1.0: LOAD WITH XML SERIALIZER ---------
		XmlSerializer xmlSerializer_L = new XmlSerializer(typeof(CYEGameState));


		State = (CYEGameState)xmlSerializer_L.Deserialize(fs);
		
		fs.Close();

		return true;

		//-----------------------------------
	}
	#endregion

	#region RESET GAME
	/// <summary>
	/// Does nothing and returns false when no save file exists. Otherwise it wipes the local file
	/// and cloud storage, writes a fresh state, then destroys the controller.
	/// </summary>
	public bool ResetGame()
	{
		string dir = GetSaveDir();
		
		if (!Directory.Exists(dir))
			return false;
		
		string fileName_L = Path.Combine(dir, "save");
		
		if (!File.Exists(fileName_L))
			return false;
		
		File.Delete(fileName_L);

		CurrentCampaign = null;
		State = new CYEGameState();

		Cloud.Storage.DeleteAll();


		// SaveState writes the new empty state to disk (and may upload it), so the file is removed
		// again below and no local save remains.
		SaveState();



		if (Directory.Exists(dir) && File.Exists(fileName_L))
		{
			File.Delete(fileName_L);
		}

		// The cloud callbacks are detached, so this destroyed controller no longer merges and saves.
		Cloud.OnNewCloudValues -= OnNewCloudValues;
		Cloud.OnCloudLoadComplete -= OnCloudLoadComplete;
		Cloud.OnSignedInChanged -= OnSignedInChanged;

		// Destruction completes at the end of the frame; after that, Get() builds a new controller
		// with a fresh state.
		Destroy(this.gameObject);

		
		return true;
	}
	#endregion

	#region GET SAVE DIR
	/// <summary>
	/// On Android, drops the last segment of persistentDataPath and appends the game folder; for
	/// example /a/b/files becomes /a/b/ plus the folder name. Elsewhere the folder goes under the
	/// user's Personal folder, and DoNotVerify returns that path without checking that it exists.
	/// </summary>
	public string GetSaveDir() 
	{
		string userDir = "Crush Your Enemies";

		if (Application.platform == RuntimePlatform.Android)
		{
			string dir = Application.persistentDataPath;
			
			int slashIndex_L = dir.LastIndexOf('/');
			
			dir = dir.Substring(0, slashIndex_L);
			
			return Path.Combine(dir, userDir);
		}

		return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal, System.Environment.SpecialFolderOption.DoNotVerify), userDir);
	}
	#endregion

	#region UPDATE TOTAL RESPECT POINTS FOR ACHIEVEMENT STEPS
	/// <summary>
	/// Sums RespectPoints over visited campaigns that have a matching description, so records such
	/// as the fallback campaign are left out. A default call runs until a call made on the story
	/// map sets the once flag; passing false always recounts and clears that flag.
	/// </summary>
	public void UpdateTotalRespectPointsForAchievementSteps(bool onceInStoryMap = true)
	{
		if (AchieveThat.Get())
		{
			Debug.Log("UpdateTotalRespectPointsForAchievementSteps, onceInStoryMap = " + onceInStoryMap);
			
			if (!onceInStoryMap || !WasOnceInStorymapForUpdateTotalRespectPointsForAchievementSteps)
			{
				// SET ONCE IN STORYMAP
				if (onceInStoryMap)
				{
					if (CYEWorldController.Get() && CYEWorldController.Get().StoryMapController)
					{
						WasOnceInStorymapForUpdateTotalRespectPointsForAchievementSteps = true;
					}
				}


				
				int CurrentTotalRespectPoints = 0;
				
				foreach (CYECampaignState campaignState_L in CYEGameStateController.Get().GameState.VisitedCampaigns)
				{
					if (CYEGameStateController.Get().CampaignsList != null)
					{
						foreach (CYECampaignDescription campaignDescription_L in CYEGameStateController.Get().CampaignsList.Campaigns)
						{
							if (campaignDescription_L)
							{
								if (campaignDescription_L.name == campaignState_L.NameID)
								{
									CurrentTotalRespectPoints += campaignState_L.RespectPoints;
									break;
								}
							}
						}
					}
				}
				
				
				// Only a higher total is sent: with 40 already sent, a new total of 55 sets 55
				// steps on all four achievements, while a total of 30 sends nothing.
				if (CurrentTotalRespectPoints > 0)
				{
					if(CurrentTotalRespectPoints > TotalRespectPointsInGame)
					{
						TotalRespectPointsInGame = CurrentTotalRespectPoints;

						Debug.Log("UpdateTotalRespectPointsForAchievementSteps, TotalRespectPointsInGame = " + TotalRespectPointsInGame);
						
						AchieveThat.Get().Achievements.SetSteps("FOUNDATION_OF_BARBARISM", TotalRespectPointsInGame);
						AchieveThat.Get().Achievements.SetSteps("BASICS_OF_BARBARISM", TotalRespectPointsInGame);
						AchieveThat.Get().Achievements.SetSteps("REVOLUTIONARY_BARBARISM", TotalRespectPointsInGame);
						AchieveThat.Get().Achievements.SetSteps("ABSOLUTE_BARBARISM", TotalRespectPointsInGame);
					}
				}
			}




			if (!onceInStoryMap)
			{
				WasOnceInStorymapForUpdateTotalRespectPointsForAchievementSteps = false;
			}

		}

	}
	#endregion

	#region UPDATE TOTAL BEER FOR ACHIEVEMENT STEPS
	/// <summary>
	/// Same once-per-story-map logic as the respect update, summing BeerCount for the three beer
	/// achievements; a higher total is the only one sent.
	/// </summary>
	public void UpdateTotalBeerForAchievementSteps(bool onceInStoryMap = true)
	{
		if (AchieveThat.Get())
		{
			Debug.Log("UpdateTotalBeerForAchievementSteps, onceInStoryMap = " + onceInStoryMap);
			
			if (!onceInStoryMap || !WasOnceInStorymapForUpdateTotalBeerForAchievementSteps)
			{
				// SET ONCE IN STORYMAP
				if (onceInStoryMap)
				{
					if (CYEWorldController.Get() && CYEWorldController.Get().StoryMapController)
					{
						WasOnceInStorymapForUpdateTotalBeerForAchievementSteps = true;
					}
				}
				
				
				
				int CurrentTotalBeer = 0;
				
				foreach (CYECampaignState campaignState_L in CYEGameStateController.Get().GameState.VisitedCampaigns)
				{
					if (CYEGameStateController.Get().CampaignsList != null)
					{
						foreach (CYECampaignDescription campaignDescription_L in CYEGameStateController.Get().CampaignsList.Campaigns)
						{
							if (campaignDescription_L)
							{
								if (campaignDescription_L.name == campaignState_L.NameID)
								{
									CurrentTotalBeer += campaignState_L.BeerCount;
									break;
								}
							}
						}
					}
				}
				
				
				if (CurrentTotalBeer > 0)
				{
					if(CurrentTotalBeer > TotalBeerInGame)
					{
						TotalBeerInGame = CurrentTotalBeer;

						Debug.Log("UpdateTotalBeerForAchievementSteps, TotalBeerInGame = " + TotalBeerInGame);
						
						AchieveThat.Get().Achievements.SetSteps("PARTY_STARTER", TotalBeerInGame);
						AchieveThat.Get().Achievements.SetSteps("TAKE_CARE_OF_PINTS", TotalBeerInGame);
						AchieveThat.Get().Achievements.SetSteps("TAKE_CARE_OF_KEGS", TotalBeerInGame);
					}
				}
			}
			
			
			
			
			if (!onceInStoryMap)
			{
				WasOnceInStorymapForUpdateTotalBeerForAchievementSteps = false;
			}
			
		}
		
	}
	#endregion

	#region UPDATE CURRENT CAMPAIGN
	/// <summary>
	/// Selects CurrentCampaign and refreshes unlock and finish flags on every described campaign,
	/// then saves. It returns false only when GameState is null or no campaign list is attached.
	/// </summary>
	public bool UpdateCurrentCampaign(string currentCampaignMapName = "")
	{
		Debug.Log("UpdateCurrentCampaign: " + currentCampaignMapName);
		
		CurrentCampaign = null;


		//-- STATE
		if (GameState == null)
		{
			SaveState();
		}

		if (GameState != null)
		{
			bool wasFirstCampaign = true;
			
			
			if (!CampaignsList)
			{
				Debug.LogError("NO CAMPAIGN LIST ATTACHED");
				return false;
			}
			
			
			//-- EDITOR DETECT CAMPAIGN
			string defaultUnknownCampaignNameID = "none_campaign_map";

			bool findByBattle = false;
			string loadedLevelName = null;

			
			// With no name given, infers the campaign from the loaded scene. On the story map, the
			// scene name must equal a campaign name; in a battle, it must equal one of that
			// campaign's battle names. The search stops at the first match.
			if (currentCampaignMapName == string.Empty && CYEWorldController.Get())
			{
				loadedLevelName = Application.loadedLevelName;
				
				
				
				if (loadedLevelName != string.Empty && CampaignsList)
				{
					foreach (CYECampaignDescription campaignDescription_EDITOR_L in CampaignsList.Campaigns)
					{
						if (campaignDescription_EDITOR_L)
						{
							//-- DETECT CAMPAIGN
							if (CYEWorldController.IsStoryMap)
							{
								if (loadedLevelName == campaignDescription_EDITOR_L.name)
								{
									currentCampaignMapName = campaignDescription_EDITOR_L.name;
									findByBattle = true;
								}
							}
							else
							{
								CYEBattlesList battlesList_L = campaignDescription_EDITOR_L.GetComponent<CYEBattlesList>();
								if (battlesList_L && battlesList_L.Battles != null && battlesList_L.Battles.Count > 0)
								{
									foreach (CYEBattleDescription battleDescription_L in battlesList_L.Battles)
									{
										if (battleDescription_L)
										{
											if (loadedLevelName == battleDescription_L.name)
											{
												currentCampaignMapName = campaignDescription_EDITOR_L.name;
												findByBattle = true;
											}
										}
									}
								}
							}
							
							//-- ALREADY
							if (findByBattle) break;
							
						}
					}
				}
			}
			
			
			bool findCampaign = false;
			
			
			if (CampaignsList && CampaignsList.Campaigns.Count > 0)
			{
				foreach (CYECampaignDescription campaignDescription_L in CampaignsList.Campaigns)
				{
					if (campaignDescription_L)
					{
						CYECampaignState campaignState_L = null;
						foreach (CYECampaignState visitedCampaign_L in GameState.VisitedCampaigns)
						{
							if (visitedCampaign_L != null && visitedCampaign_L.NameID == campaignDescription_L.name)
							{
								campaignState_L = visitedCampaign_L;
								break;
							}
						}
						
						
						//-- FIND CURRENT CAMPAIGN
						if (!findCampaign && currentCampaignMapName != string.Empty)
						{
							if (currentCampaignMapName == campaignDescription_L.name)
							{
								if (campaignState_L == null)
								{
									campaignState_L = new CYECampaignState();
									campaignState_L.IsUnlocked = wasFirstCampaign;
									campaignState_L.NameID = campaignDescription_L.name;
									GameState.VisitedCampaigns.Add(campaignState_L);
								}
								
								if (campaignState_L != null)
								{
									CurrentCampaign = campaignState_L;
								}
								
								findCampaign = true;
							}
						}
						
						
						
						//-- INIT UNLOCKED
						if (campaignState_L != null && !campaignState_L.IsUnlocked)
						{
							if (campaignDescription_L.RequiredWinBattleToUnlock)
							{
								
								bool findUnlockedBattle_L = false;
								foreach (CYECampaignState visitedCampaign_L in GameState.VisitedCampaigns)
								{
									if (visitedCampaign_L != campaignState_L)
									{
										foreach (CYEBattleState visitedBattle_L in visitedCampaign_L.VisitedBattles)
										{
											if (visitedBattle_L.NameID == campaignDescription_L.RequiredWinBattleToUnlock.name)
											{
												if (visitedBattle_L.WasWon && !campaignState_L.IsUnlocked)
												{
													campaignState_L.IsUnlocked = true;
													campaignState_L.IsJustUnlocked = true;
												}
												
												findUnlockedBattle_L = true;
												break;
											}
										}
										if (findUnlockedBattle_L) break;
									}
								}
							}
						}

						//-- INIT FINISHED
						if (campaignState_L != null && !campaignState_L.IsFinished)
						{
							if (campaignDescription_L.RequiredWinBattleToFinish)
							{
								foreach (CYECampaignState visitedCampaign_L in GameState.VisitedCampaigns)
								{
									foreach (CYEBattleState visitedBattle_L in visitedCampaign_L.VisitedBattles)
									{
										if (visitedBattle_L.NameID == campaignDescription_L.RequiredWinBattleToFinish.name)
										{
											if (visitedBattle_L.WasWon)
											{
												if (!campaignState_L.IsFinished)
												{
													campaignState_L.IsFinished = true;
													campaignState_L.IsJustFinished = true;
												}

												if (AchieveThat.Get())
												{
													if (campaignDescription_L.name == "campaign_part1")
													{
														AchieveThat.Get().Achievements.Unlock("CENTER_OF_GENERIA");
													}
													else
														if (campaignDescription_L.name == "campaign_part2")
													{
														AchieveThat.Get().Achievements.Unlock("PROPHECY_IS_TRUE");
													}
												}
											}
										}
									}
								}
							}
						}
						
						
						
						
						wasFirstCampaign = false;
					}
				}
			}
			
			
			//-- INIT CAMPAIGN FOR EDITOR
			if (CurrentCampaign == null)
			{
				CYECampaignState defaultUnknownCampaignState_L = null;
				foreach (CYECampaignState visitedCampaign_L in GameState.VisitedCampaigns)
				{
					if (visitedCampaign_L != null && visitedCampaign_L.NameID == defaultUnknownCampaignNameID)
					{
						defaultUnknownCampaignState_L = visitedCampaign_L;
						break;
					}
				}
				
				if (defaultUnknownCampaignState_L == null)
				{
					defaultUnknownCampaignState_L = new CYECampaignState();
					defaultUnknownCampaignState_L.IsUnlocked = true;
					defaultUnknownCampaignState_L.NameID = defaultUnknownCampaignNameID;
					GameState.VisitedCampaigns.Add(defaultUnknownCampaignState_L);
				}
				
				if (defaultUnknownCampaignState_L != null)
				{
					CurrentCampaign = defaultUnknownCampaignState_L;
				}
			}
			
			
			
			
			//-- SAVE GAME STATE
			if (CurrentCampaign != null)
			{
				SaveState();
				return true;
			}
		}
		
		return false;
	}
	#endregion

	#region LOAD CAMPAIGN
	/// <summary>
	/// Refreshes the current campaign, switches networking offline and applies the configured game
	/// speed. It then starts the campaign's first battle if that battle is not yet won; otherwise
	/// it loads the story map scene itself.
	/// </summary>
	public void LoadCampaign(string storyMapScene)
	{

		if(storyMapScene == string.Empty) return;
		
		if (!CYEGameStateController.Get().UpdateCurrentCampaign(storyMapScene))
		{
			Debug.LogError("No current campaign!");
			return;
		}

		if (CYENetController.Get())
		{
			CYENetController.Get().Disconnect();
		}
		if (PhotonNetwork.connected)
		{
			PhotonNetwork.Disconnect();
		}
		// Campaign play runs in Photon offline mode after any room or net controller connection is
		// dropped.
		PhotonNetwork.offlineMode = true;

		Time.timeScale = CYEMainConfig.Get().GameplaySettings.GameSpeed;


		string VisitedCampaignScene_L = string.Empty;
		string SceneToLoad = string.Empty;


		if (CYEGameStateController.Get().CampaignsList)
		{
			foreach (CYECampaignDescription campaignDescription_L in CYEGameStateController.Get().CampaignsList.Campaigns)
			{
				if (campaignDescription_L && campaignDescription_L.name == storyMapScene)
				{
					if (campaignDescription_L.FirstBattleToPlay)
					{
						SceneToLoad = campaignDescription_L.FirstBattleToPlay.name;
					}

					break;
				}
			}
		}

		if (SceneToLoad != string.Empty)
		{

			bool WasWon_L = false;
			
			if (CYEGameStateController.Get().CurrentCampaign != null)
			{
				VisitedCampaignScene_L = CYEGameStateController.Get().CurrentCampaign.NameID;

				CYEGameStateController.Get().LastActiveCampaignMapNameID = VisitedCampaignScene_L;

				foreach (CYEBattleState visitedBattle_L in CYEGameStateController.Get().CurrentCampaign.VisitedBattles)
				{
					if (visitedBattle_L != null && visitedBattle_L.NameID == SceneToLoad)
					{
						WasWon_L = visitedBattle_L.WasWon;
						break;
					}
				}
			}
			else if (CYEGameStateController.Get().GameState != null)
			{
				foreach (CYECampaignState visitedCampaign_L in CYEGameStateController.Get().GameState.VisitedCampaigns)
				{
					if (visitedCampaign_L != null && visitedCampaign_L.NameID == storyMapScene)
					{
						VisitedCampaignScene_L = visitedCampaign_L.NameID;

						foreach (CYEBattleState visitedBattle_L in visitedCampaign_L.VisitedBattles)
						{
							if (visitedBattle_L != null && visitedBattle_L.NameID == SceneToLoad)
							{
								WasWon_L = visitedBattle_L.WasWon;
								break;
							}
						}
						break;
					}
				}
			}
					
			// For example, a new campaign whose first battle has no won record opens that battle;
			// once it is won, the same call opens the story map instead.
			if (!WasWon_L)
			{
				if (CYELoadingScreenUI.Get())
				{
					CYELoadingScreenUI.Get().FadeToScene(SceneToLoad, false);
				}
				else
				{
					Application.LoadLevel(SceneToLoad);
				}
				return;
				
			}
		}





		if (CYELoadingScreenUI.Get())
		{
			CYELoadingScreenUI.Get().FadeToScene(storyMapScene, false);
		}
		else
		{
			// Only this direct-load path records the map name here; the loading-screen path leaves
			// LastActiveCampaignMapNameID as it was.
			CYEGameStateController.Get().LastActiveCampaignMapNameID = storyMapScene;
			
			Application.LoadLevel(storyMapScene);
		}
	}
	#endregion

	#region IS FREE ACCOUNT
	public bool IsFreeAccount()
	{
		return AccountStatus == AccountStatuses.FREE;
	}
	#endregion

	#region IS PREMIUM ACCOUNT
	public bool IsPremiumAccount()
	{
		return AccountStatus == AccountStatuses.PREMIUM;
	}
	#endregion

	#region UPDATE ACCOUNT STATUS
	/// <summary>
	/// Sets the status and, while it is not PREMIUM and the store is initialized, checks the
	/// premium item balance every 3 s of unscaled time; any positive balance raises it to PREMIUM.
	/// The timer starts at 0, so the first poll happens at once. It returns true only when the
	/// status differs from the last refreshed one.
	/// </summary>
	public bool UpdateAccountStatus(AccountStatuses newAccountStatus)
	{
		AccountStatus = newAccountStatus;


		// UPDATE PLATFORM ACCOUNT STATUS
		if (AccountStatus != AccountStatuses.PREMIUM)
		{
			if (CYEPlatformController.Get() && CYEPlatformController.Get().SoomlaEnabled)
			{
				if (Soomla.Store.SoomlaStore.Initialized)
				{
					TimeToNextCheckPremium -= Time.unscaledDeltaTime;
					if (TimeToNextCheckPremium <= 0)
					{
						TimeToNextCheckPremium = 3f;

						int iTransaction_L = Soomla.Store.StoreInventory.GetItemBalance("premium_status_ID");
						if (iTransaction_L > 0)
						{
							AccountStatus = AccountStatuses.PREMIUM;
						}
					}
				}
			}
		}
		

	
		// UPDATE TOGGLE MODIFYERS
		if (PrevAccountStatus != AccountStatus)
		{
			PrevAccountStatus = AccountStatus;
			
			// Walks backwards so RemoveAt on destroyed or missing entries does not skip the next
			// controller.
			for (int i = CYEMainConfig.Get().ToggleByAccountStatusControllers.Count - 1; i >= 0; i--)
			{
				CYEToggleByAccountStatus ToggleByAccountStatus_ITERATOR = CYEMainConfig.Get().ToggleByAccountStatusControllers[i];

				if (ToggleByAccountStatus_ITERATOR == null)
				{
					CYEMainConfig.Get().ToggleByAccountStatusControllers.RemoveAt(i);
				}
				else
				{
					if (ToggleByAccountStatus_ITERATOR)
					{
						ToggleByAccountStatus_ITERATOR.UpdateState();
					}
				}
			}
			return true;
		}

		return false;
	}
	#endregion
	#endregion

	#region GameState
	/// <summary>
	/// Read-only alias for State, used by the save, merge and campaign code.
	/// </summary>
	public CYEGameState GameState
	{
		get { return State; }
	}
	#endregion
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new run of the game: the engine's and the game's statics as at start, HOME in a
/// temporary folder, the CYEGAMESTATE prefab of the example.
/// </summary>
public abstract class GameTest : IDisposable {

	protected string Home;

	protected GameTest() {
		NewRun();
	}

	static Dictionary<FieldInfo, object> StaticsAtStart;

	/// <summary>
	/// Puts every static of the engine and the game back as it was at start, with empty collections.
	/// </summary>
	protected void NewRun() {
		if (StaticsAtStart == null) {
			StaticsAtStart = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(GameObject).Assembly.GetTypes().Concat(typeof(CYEGameStateController).Assembly.GetTypes())) {
				if (type.Name.StartsWith("<") || type.IsGenericTypeDefinition) continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!field.IsLiteral) StaticsAtStart[field] = field.GetValue(null);
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> start in StaticsAtStart) {
			bool collection = start.Value is ICollection && !(start.Value is Array);
			start.Key.SetValue(null, collection ? Activator.CreateInstance(start.Value.GetType()) : start.Value);
		}
		Home = Directory.CreateTempSubdirectory().FullName;
		Environment.SetEnvironmentVariable("HOME", Home);
		Example.AddGameStatePrefab();
	}

	protected static void Frames(int count, float deltaTime = 0.5f) {
		for (int i = 0; i < count; ++i) {
			Application.RunFrame(deltaTime);
		}
	}

	protected static string SaveFile {
		get { return Path.Combine(CYEGameStateController.Get().GetSaveDir(), "save"); }
	}

	protected static CYECampaignState Campaign(string name, params string[] wonBattles) {
		CYECampaignState campaign = new CYECampaignState { NameID = name };
		foreach (string battle in wonBattles) {
			campaign.VisitedBattles.Add(new CYEBattleState { NameID = battle, WasWon = true });
		}
		return campaign;
	}

	public void Dispose() {
		Directory.Delete(Home, true);
	}
}

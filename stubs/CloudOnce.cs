// Stand-in for the CloudOnce cloud save and sign-in service (Trollpants.CloudOnce). The "cloud" is an
// in-memory store of the "save" value per player ID; members marked (host) play the service's side.
using System.Collections.Generic;
using UnityEngine.Events;

namespace Trollpants.CloudOnce
{
	public static class CloudVariables
	{
		public static string save = string.Empty;
	}

	public static class Cloud
	{
		/// <summary>(host) The cloud: each player's stored "save".</summary>
		public static Dictionary<string, string> Stored = new Dictionary<string, string>();

		public static event UnityAction<string[]> OnNewCloudValues;
		public static event UnityAction<bool> OnCloudLoadComplete;
		public static event UnityAction<bool> OnSignedInChanged;

		public static bool IsSignedIn { get; private set; }
		public static string PlayerID { get; private set; } = string.Empty;

		/// <summary>(host) A player signs in; that account's save then loads.</summary>
		public static void SignIn(string playerID)
		{
			IsSignedIn = true;
			PlayerID = playerID;
			OnSignedInChanged?.Invoke(true);
			Storage.Load();
		}

		public static class Storage
		{
			public static void Load()
			{
				if (!IsSignedIn)
				{
					OnCloudLoadComplete?.Invoke(false);
					return;
				}
				string stored;
				if (!Stored.TryGetValue(PlayerID, out stored)) stored = string.Empty;
				if (stored != CloudVariables.save)
				{
					CloudVariables.save = stored;
					OnNewCloudValues?.Invoke(new string[] { "save" });
				}
				OnCloudLoadComplete?.Invoke(true);
			}

			public static void Save()
			{
				if (IsSignedIn) Stored[PlayerID] = CloudVariables.save;
			}

			public static void DeleteAll()
			{
				CloudVariables.save = string.Empty;
				if (IsSignedIn) Stored.Remove(PlayerID);
			}
		}
	}
}

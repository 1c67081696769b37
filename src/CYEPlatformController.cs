using UnityEngine;

/// <summary>
/// Which platform services this build uses.
/// </summary>
public class CYEPlatformController : MonoBehaviour {

	public bool SteamEnabled;
	public bool SoomlaEnabled;

	static CYEPlatformController Instance;

	public static CYEPlatformController Get() {
		return Instance;
	}

	void Awake() {
		Instance = this;
	}
}

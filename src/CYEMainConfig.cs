using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One of each settings class. Get() makes the config when the scene has none.
/// </summary>
public class CYEMainConfig : MonoBehaviour {

	public CYEGameplaySettings GameplaySettings;
	public CYEAudioSettings AudioSettings;
	public CYECombatSettings CombatSettings;
	public CYEDebugSettings DebugSettings;
	public CYEGraphicsSettings GraphicsSettings;
	public CYEInputSettings InputSettings;

	[HideInInspector]
	public List<CYEToggleByAccountStatus> ToggleByAccountStatusControllers = new List<CYEToggleByAccountStatus>();

	static CYEMainConfig Instance;

	public static CYEMainConfig Get() {
		if (!Instance) {
			new GameObject("CYEMAINCONFIG").AddComponent<CYEMainConfig>();
		}
		return Instance;
	}

	void Awake() {
		Instance = this;
	}
}

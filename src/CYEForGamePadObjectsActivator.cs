using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows its objects only while a human army of the world plays with a pad.
/// </summary>
public class CYEForGamePadObjectsActivator : MonoBehaviour {

	public List<GameObject> Objects = new List<GameObject>();

	static CYEForGamePadObjectsActivator Instance;

	public static CYEForGamePadObjectsActivator Get() {
		return Instance;
	}

	void Awake() {
		Instance = this;
	}

	public void DoForceUpdate() {
		bool padOn = false;

		if (CYEWorldController.Get()) {
			foreach (CYEHumanArmyController army in CYEWorldController.Get().HumanArmyControllers) {
				if (army && (army.InputController as CYEPadController)) {
					padOn = true;
				}
			}
		}

		foreach (GameObject o in Objects) {
			if (o) {
				o.SetActive(padOn);
			}
		}
	}
}

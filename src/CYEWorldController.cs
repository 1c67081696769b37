using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's world: a battle, or a story map when it has a story map controller.
/// </summary>
public class CYEWorldController : MonoBehaviour {

	public CYEStoryMapController StoryMapController;

	public CYECameraController MainCamera;

	[HideInInspector]
	public List<CYEHumanArmyController> HumanArmyControllers = new List<CYEHumanArmyController>();

	static CYEWorldController Instance;

	public static CYEWorldController Get() {
		return Instance;
	}

	public static bool IsStoryMap {
		get { return Get() && Get().StoryMapController; }
	}

	void Awake() {
		Instance = this;
	}

	void Start() {
		HumanArmyControllers.AddRange(FindObjectsOfType<CYEHumanArmyController>());
	}
}

/*
 * Keeps the last awoken instance for Get(); Disconnect passes to PhotonNetwork.Disconnect().
 */
using UnityEngine;

public class CYENetController : MonoBehaviour {

	static CYENetController Instance;

	public static CYENetController Get() {
		return Instance;
	}

	void Awake() {
		Instance = this;
	}

	public void Disconnect() {
		PhotonNetwork.Disconnect();
	}
}

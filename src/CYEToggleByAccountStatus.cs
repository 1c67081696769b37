using UnityEngine;

/// <summary>
/// Shows its GameObject only while the account has the given status.
/// </summary>
public class CYEToggleByAccountStatus : MonoBehaviour {

	public CYEGameStateController.AccountStatuses AccountStatus = CYEGameStateController.AccountStatuses.FREE;

	void Awake() {
		CYEMainConfig.Get().ToggleByAccountStatusControllers.Add(this);

		UpdateState();
	}

	public void UpdateState() {
		gameObject.SetActive(CYEGameStateController.Get().AccountStatus == AccountStatus);
	}
}

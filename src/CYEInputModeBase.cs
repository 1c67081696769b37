using UnityEngine;

/// <summary>
/// One mode of an input controller; it may be dragging an object.
/// </summary>
public class CYEInputModeBase {

	public GameObject DraggedObject;

	public void CancelDrag() {
		DraggedObject = null;
	}
}

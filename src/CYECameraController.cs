/*
 * Holds one camera multiplier value, 1.0 unless set otherwise.
 */
using UnityEngine;

public class CYECameraController : MonoBehaviour {
	public float Multiplier = 1.0f;
}

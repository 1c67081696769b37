/*
 * An empty component with no fields and no behaviour.
 */
using UnityEngine;

public class CYESquadController : MonoBehaviour {
}

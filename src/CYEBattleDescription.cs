using UnityEngine;

/// <summary>
/// Its GameObject's name is the battle's scene.
/// </summary>
public class CYEBattleDescription : MonoBehaviour {
}

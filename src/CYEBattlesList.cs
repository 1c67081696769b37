/*
 * Holds battle descriptions in a list that starts empty, never null.
 */
using UnityEngine;
using System.Collections.Generic;

public class CYEBattlesList : MonoBehaviour {
	public List<CYEBattleDescription> Battles = new List<CYEBattleDescription>();
}

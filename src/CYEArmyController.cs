/*
 * An army's owning player, which ChangePlayer replaces and subclasses may override.
 */
using UnityEngine;

public class CYEArmyController : MonoBehaviour {

	public CYE_PLAYER Player = CYE_PLAYER.PLAYER1;

	public virtual void ChangePlayer(CYE_PLAYER newPlayer) {
		Player = newPlayer;
	}
}

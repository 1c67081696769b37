/*
 * Base for a player's input device: it records the player it serves and owns one object per input
 * mode, each kept for its whole life.
 */
using UnityEngine;

/// <summary>
/// A player's input device, with its items, setup phase and game modes.
/// </summary>
public abstract class CYEInputController : MonoBehaviour {

	public CYE_PLAYER Player;

	private CYEInputModeItems InputModeItems = new CYEInputModeItems();
	private CYEInputModeSetupPhase InputModeSetupPhase = new CYEInputModeSetupPhase();
	private CYEInputModeGame InputModeGame = new CYEInputModeGame();

	public void Init(CYE_PLAYER player) {
		Player = player;
	}

	public void ChangePlayer(CYE_PLAYER newPlayer) {
		Player = newPlayer;
	}

	public CYEInputModeBase GetInputMode(CYEINPUTMODE mode) {
		switch (mode) {
			case CYEINPUTMODE.ITEMS:
				return InputModeItems;
			case CYEINPUTMODE.SETUPPHASE:
				return InputModeSetupPhase;
			// Any mode other than ITEMS or SETUPPHASE gets the game mode object.
			default:
				return InputModeGame;
		}
	}
}

/// <summary>
/// The saved progress of one battle; NameID is its scene.
/// </summary>
public class CYEBattleState {
	public string NameID = string.Empty;
	public bool WasWon;
}

/// <summary>
/// The two players that an army or an input controller can belong to.
/// </summary>
public enum CYE_PLAYER {
	PLAYER1,
	PLAYER2
}

/// <summary>
/// Totals over all battles, kept in the saved game state.
/// </summary>
public class CYEGameStatistics {
	public float TotalSingleKills;
	public float TotalMultiKills;
}

/// <summary>
/// The game mode, adding nothing to the base drag state.
/// </summary>
public class CYEInputModeGame : CYEInputModeBase {
}

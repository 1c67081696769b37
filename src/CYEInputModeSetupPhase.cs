/// <summary>
/// The setup phase mode, adding nothing to the base drag state.
/// </summary>
public class CYEInputModeSetupPhase : CYEInputModeBase {
}

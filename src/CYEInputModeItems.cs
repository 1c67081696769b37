/// <summary>
/// The items mode, adding nothing to the base drag state.
/// </summary>
public class CYEInputModeItems : CYEInputModeBase {
}

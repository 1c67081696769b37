/// <summary>
/// A game pad; InputPrefix ("P1_", "P2_") names its buttons and axes.
/// </summary>
public class CYEPadController : CYEInputController {

	public enum EGamepadType {
		GENERIC,
		XBOX360,
		AMAZON_TV
	}

	public int PadID = 0;
	public string InputPrefix = "P1_";
	public EGamepadType GamepadType = EGamepadType.GENERIC;
}

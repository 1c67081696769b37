/// <summary>
/// The touch input device, adding nothing to the base controller.
/// </summary>
public class CYETouchInputController : CYEInputController {
}

/// <summary>
/// The mouse and keyboard input device, adding nothing to the base controller.
/// </summary>
public class CYEMouseKeyboardInputController : CYEInputController {
}

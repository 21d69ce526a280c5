/// <summary>
/// Adds nothing to Joystick and behaves exactly as the base class.
/// </summary>
public class VariableJoystick : Joystick
{
}

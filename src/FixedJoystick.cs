/// <summary>
/// A joystick subclass that adds nothing; all its behaviour comes from the base Joystick.
/// </summary>
public class FixedJoystick : Joystick
{
}

/*
 * On each physics step, maps the joystick's vertical and horizontal values to a velocity-change
 * force on the Rigidbody along world forward and right.
 */
using UnityEngine;

public class JoystickPlayerExample : MonoBehaviour
{
	public float speed;
	public VariableJoystick variableJoystick;
	public Rigidbody rb;
	
	public void FixedUpdate()
	{
		Vector3 direction = Vector3.forward * variableJoystick.Vertical + Vector3.right * variableJoystick.Horizontal;
		rb.AddForce(direction * speed * Time.fixedDeltaTime, ForceMode.VelocityChange);
	}
}

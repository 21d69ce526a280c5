/*
 * Shows the joystick background where the touch lands and hides it on release. When the handle is
 * pulled past the threshold, the background slides along, so the base follows the finger.
 */
using UnityEngine;

public class DynamicJoystick : Joystick
{

    [SerializeField] private float moveThreshold = 1;

    public float MoveThreshold { get { return moveThreshold; } set { moveThreshold = Mathf.Abs(value); } }

    protected override void Start()
	{
		// Sends the inspector value through the setter, so a negative threshold turns positive
		// before base setup.
		MoveThreshold = moveThreshold;
		base.Start();
		background.gameObject.SetActive(false);
	}

	public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
	{
		background.anchoredPosition = ScreenPointToAnchoredPosition(eventData.position);
		background.gameObject.SetActive(true);
		base.OnPointerDown(eventData);
	}

	public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
	{
		background.gameObject.SetActive(false);
		base.OnPointerUp(eventData);
	}

	protected override void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
	{
		if (magnitude > moveThreshold)
		{
			// Moves the base by the excess past the threshold. For example, threshold 1, magnitude
			// 1.5, direction (1,0) and radius (100,100) give a shift of (50,0).
			Vector2 difference = normalised * (magnitude - moveThreshold) * radius;
			background.anchoredPosition += difference;
		}
		base.HandleInput(magnitude, normalised, radius, cam);
	}
}

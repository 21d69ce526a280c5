/*
 * Reacts when a player's trigger collider touches tagged objects, and switches the shared
 * PlayerAction buttons between icons, activities and enabled or dimmed states. Entering a trigger
 * offers that object's action and turns on its highlight; leaving it reverts the button and clears
 * the target. Imposters fall back to the sabotage action on exit, while crewmates fall back to an
 * idle, dimmed use button. Only the local player (isPlayer) changes the UI. Each event overwrites
 * the last, so the order of enter and exit events decides what the button points to.
 */
using UnityEngine;

public class Interact : MonoBehaviour
{
	private void Awake()
	{
		// Both components are found on parents, so this collider sits on a child of the player
		// object, and the handlers assume both were found.
		this.myAction = base.GetComponentInParent<PlayerAction>();
		this.myState = base.GetComponentInParent<PlayerMovement>();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// This runs before the isPlayer check, so every character, not only the local one, records
		// the vent it touches.
		if (other.CompareTag("Vent"))
		{
			this.myState.vent = other.GetComponent<Vent>();
		}
		if (!this.myState.myData.isPlayer)
		{
			return;
		}
		if (this.myState.myData.isImposter)
		{
			// A dead imposter gets no button changes at all.
			if (this.myState.myData.isDead)
			{
				return;
			}
			string tag = other.tag;
			if (tag != null)
			{
				// A tag with no case here, such as Task for an imposter, leaves everything
				// unchanged.
				switch (tag)
				{
				case "Meet":
				{
					// No meeting can be called while either sabotage flag is set; the button then
					// stays as it was.
					if (Manager.Instance.o2start || Manager.Instance.electricOff)
					{
						return;
					}
					// Unlike the crewmate branch, this sets only the icon and activity, leaving
					// the button's colour and availability as they were.
					this.myAction.useImage.sprite = Manager.Instance.uiInstance.MeetingIcon;
					this.myAction.useButton.activity = PlayerMovement.Actions.Meet;
					// activateMode is the object's highlight; enter turns it on and the matching
					// exit turns it off.
					other.gameObject.GetComponent<Task>().activateMode.SetActive(true);
					return;
				}
				case "Sabotage":
					this.myAction.useImage.sprite = Manager.Instance.uiInstance.useIcon;
					this.myAction.useButton.activity = PlayerMovement.Actions.SabotageTask;
					this.myAction.useButton.availableToUse = true;
					// TaskTarget holds the touched object until the matching exit sets it back to
					// null.
					this.myState.TaskTarget = other.gameObject;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(true);
					return;
				case "Vent":
					// The vent reference was already stored above; here only the vent button is
					// lit and enabled.
					this.myAction.ventButton.GetComponent<UnityEngine.UI.Image>().color = Color.white;
					this.myAction.ventButton.availableToUse = true;
					return;
				case "Security":
					this.myAction.useImage.sprite = Manager.Instance.uiInstance.useIcon;
					this.myAction.useButton.activity = PlayerMovement.Actions.Security;
					this.myAction.useImage.color = Color.white;
					this.myState.TaskTarget = other.gameObject;
					this.myAction.useButton.availableToUse = true;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(true);
					return;
				case "Buddy":
					// Report is a separate button from use, so touching a body leaves the use
					// action as it is.
					this.myAction.reportButton.GetComponent<UnityEngine.UI.Image>().color = Color.white;
					this.myAction.reportButton.availableToUse = true;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(true);
					return;
				}
				return;
			}
		}
		else
		{
			// A dead crewmate can still do tasks, but no other object lights anything up.
			if (this.myState.myData.isDead)
			{
				string tag = other.tag;
				if (tag != null)
				{
					if (tag == "Task")
					{
						this.myAction.useImage.sprite = Manager.Instance.uiInstance.useIcon;
						this.myAction.useImage.color = Color.white;
						this.myAction.useButton.activity = PlayerMovement.Actions.Task;
						this.myAction.useButton.availableToUse = true;
						this.myState.TaskTarget = other.gameObject;
						other.gameObject.GetComponent<Task>().activateMode.SetActive(true);
						return;
					}
				}
			}
			else
			{
				string tag = other.tag;
				if (tag != null)
				{
					switch (tag)
					{
					case "Meet":
					{
						if (Manager.Instance.o2start || Manager.Instance.electricOff)
						{
							return;
						}
						this.myAction.useImage.sprite = Manager.Instance.uiInstance.MeetingIcon;
						this.myAction.useImage.color = Color.white;
						this.myAction.useButton.availableToUse = true;
						this.myAction.useButton.activity = PlayerMovement.Actions.Meet;
						other.gameObject.GetComponent<Task>().activateMode.SetActive(true);
						return;
					}
					case "Sabotage":
						this.myAction.useImage.sprite = Manager.Instance.uiInstance.useIcon;
						this.myAction.useImage.color = Color.white;
						this.myAction.useButton.activity = PlayerMovement.Actions.SabotageTask;
						this.myAction.useButton.availableToUse = true;
						this.myState.TaskTarget = other.gameObject;
						other.gameObject.GetComponent<Task>().activateMode.SetActive(true);
						return;
					case "Task":
						// During either sabotage the use button is shown dimmed and disabled, and
						// TaskTarget is not assigned, so any earlier target remains.
						if (Manager.Instance.o2start || Manager.Instance.electricOff)
						{
							this.myAction.useImage.sprite = Manager.Instance.uiInstance.useIcon;
							// Alpha 0.2 is the dimmed look this class gives every unavailable
							// button.
							this.myAction.useImage.color = new Color(1f, 1f, 1f, 0.2f);
							this.myAction.useButton.availableToUse = false;
							return;
						}
						this.myAction.useImage.sprite = Manager.Instance.uiInstance.useIcon;
						this.myAction.useImage.color = Color.white;
						this.myAction.useButton.activity = PlayerMovement.Actions.Task;
						this.myAction.useButton.availableToUse = true;
						this.myState.TaskTarget = other.gameObject;
						other.gameObject.GetComponent<Task>().activateMode.SetActive(true);
						return;
					case "Security":
						this.myAction.useImage.sprite = Manager.Instance.uiInstance.useIcon;
						this.myAction.useButton.activity = PlayerMovement.Actions.Security;
						this.myAction.useImage.color = Color.white;
						this.myState.TaskTarget = other.gameObject;
						this.myAction.useButton.availableToUse = true;
						other.gameObject.GetComponent<Task>().activateMode.SetActive(true);
						return;
					case "Buddy":
						this.myAction.reportButton.GetComponent<UnityEngine.UI.Image>().color = Color.white;
						this.myAction.reportButton.availableToUse = true;
						other.gameObject.GetComponent<Task>().activateMode.SetActive(true);
						return;
					}
					return;
				}
			}
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (!this.myState.myData.isPlayer)
		{
			return;
		}
		if (this.myState.myData.isImposter)
		{
			if (this.myState.myData.isDead)
			{
				return;
			}
			string tag = other.tag;
			if (tag != null)
			{
				switch (tag)
				{
				case "Meet":
					// Leaving any imposter object restores the sabotage action instead of idling
					// the button.
					this.myAction.useImage.sprite = Manager.Instance.uiInstance.sabotage;
					this.myAction.useButton.activity = PlayerMovement.Actions.Sabotage;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(false);
					return;
				case "Sabotage":
					this.myAction.useImage.sprite = Manager.Instance.uiInstance.sabotage;
					// Sabotage and Security exits keep the use button available, so sabotage stays
					// usable after walking away.
					this.myAction.useButton.activity = PlayerMovement.Actions.Sabotage;
					this.myAction.useButton.availableToUse = true;
					this.myState.TaskTarget = null;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(false);
					return;
				case "Vent":
					// While inVent is set the exit is ignored, which keeps the vent reference and
					// an enabled vent button.
					if (this.myState.inVent)
					{
						return;
					}
					this.myAction.ventButton.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.2f);
					this.myAction.ventButton.availableToUse = false;
					this.myState.vent = null;
					return;
				case "Security":
					this.myAction.useImage.sprite = Manager.Instance.uiInstance.sabotage;
					this.myAction.useButton.activity = PlayerMovement.Actions.Sabotage;
					this.myAction.useImage.color = Color.white;
					this.myState.TaskTarget = null;
					this.myAction.useButton.availableToUse = true;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(false);
					return;
				case "Buddy":
					this.myAction.reportButton.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.2f);
					this.myAction.reportButton.availableToUse = false;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(false);
					return;
				// No enter case handles Player; this exit disables the kill button and dims it.
				case "Player":
					this.myAction.killButton.availableToUse = false;
					this.myAction.killImage.color = new Color(1f, 1f, 1f, 0.2f);
					return;
				}
				return;
			}
		}
		else
		{
			// Crewmate exits don't check isDead, so a dead player leaving any of these objects
			// also resets the buttons.
			string tag = other.tag;
			if (tag != null)
			{
				switch (tag)
				{
				case "Meet":
					this.myAction.useImage.sprite = Manager.Instance.uiInstance.useIcon;
					this.myAction.useImage.color = new Color(1f, 1f, 1f, 0.2f);
					this.myAction.useButton.availableToUse = false;
					// Idle together with availableToUse false leaves the use button inert until
					// another trigger is entered.
					this.myAction.useButton.activity = PlayerMovement.Actions.Idle;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(false);
					return;
				case "Sabotage":
					this.myAction.useImage.sprite = Manager.Instance.uiInstance.useIcon;
					this.myAction.useImage.color = new Color(1f, 1f, 1f, 0.2f);
					this.myAction.useButton.activity = PlayerMovement.Actions.Idle;
					this.myAction.useButton.availableToUse = false;
					this.myState.TaskTarget = null;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(false);
					return;
				case "Task":
					this.myAction.useImage.sprite = Manager.Instance.uiInstance.useIcon;
					this.myAction.useImage.color = new Color(1f, 1f, 1f, 0.2f);
					this.myAction.useButton.availableToUse = false;
					this.myAction.useButton.activity = PlayerMovement.Actions.Idle;
					this.myState.TaskTarget = null;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(false);
					return;
				case "Security":
					this.myAction.useImage.sprite = Manager.Instance.uiInstance.useIcon;
					this.myAction.useImage.color = new Color(1f, 1f, 1f, 0.2f);
					this.myAction.useButton.activity = PlayerMovement.Actions.Idle;
					this.myState.TaskTarget = null;
					this.myAction.useButton.availableToUse = false;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(false);
					return;
				case "Buddy":
					this.myAction.reportButton.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 0.2f);
					this.myAction.reportButton.availableToUse = false;
					other.gameObject.GetComponent<Task>().activateMode.SetActive(false);
					return;
				}
				return;
			}
		}
	}

	public Sprite taskIcon;

	public Sprite defaultIcon;

	[HideInInspector]
	public Vent vent;

	private PlayerAction myAction;

	private PlayerMovement myState;
}

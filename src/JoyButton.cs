/*
 * A UI button that runs one game action per press, chosen by its `activity` value, with shared
 * game state reached through `Manager.Instance`. A pointer-down counts only if `availableToUse` is
 * set, `disabled` is clear and `firsTime` is clear; it then sets `Pressed` and runs that action's
 * case. Some actions emit socket events: "session", "kill", "vent" and "ventOut". Others open or
 * copy task panels, toggle the minimap or start animations. The kill action clears
 * `availableToUse` and starts the `Cooldown` on this object, and `Kill` sets it again while a
 * valid target is in range. Pointer-up clears `Pressed` and `firsTime`.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JoyButton : MonoBehaviour , IPointerUpHandler , IPointerDownHandler
{
	/// <summary>
	/// True from a press that passes every gate until the next pointer-up; only the two handlers
	/// here write it.
	/// </summary>
	[HideInInspector]
	public bool Pressed;
	public bool disabled = false;
	/// <summary>
	/// While true, the next pointer-down is swallowed with `Pressed` forced false. Pointer-up
	/// clears it, so at most one press is swallowed per set.
	/// </summary>
	public bool firsTime = false;
	public bool availableToUse=false;

	public PlayerMovement.Actions activity;

	public void OnPointerDown(PointerEventData eventData) {
		// The gates run in this order: availability, then disabled, then `firsTime`. A press that
		// fails any of them changes nothing else.
		if (!availableToUse)
			return;

		if (disabled)
			return;
		if (firsTime) {
			Pressed = false;
			return;
		}
		Pressed = true;


		switch (activity) {

			// Idle, PaintBox and Report do nothing beyond setting `Pressed`.
			case PlayerMovement.Actions.Idle:
			break;

			case PlayerMovement.Actions.Meet:
			// A dead main player cannot call a meeting, yet `Pressed` has already been set above.
			if (Manager.Instance.mainPlayer.myData.isDead)
				return;

			GameObject[] objToDestroy;
			// Every object tagged "Buddy" is destroyed before the meeting starts; with no tagged
			// objects the loop simply does nothing.
			objToDestroy = GameObject.FindGameObjectsWithTag("Buddy");

			if (objToDestroy != null) {
				foreach (GameObject obj in objToDestroy) {
					Destroy(obj);
				}
			}

			// The local player's data goes out as JSON with the "session" event, and the meeting
			// panel is then shown locally.
			string json1 = JsonUtility.ToJson(Manager.Instance.mainPlayerInfo.myData);
			SocketIOComponent.instance.socket.Emit("session", json1);
			Manager.Instance.uiInstance.meetingPanel.SetActive(true);
			break;


			case PlayerMovement.Actions.SabotageTask:
			// Hides the task arrow sprite, shows the target's own task panel rather than a copy,
			// records it as `activeTask` and tells its `CheckMiniGame` which task object it
			// belongs to.
			Manager.Instance.mainPlayer.arrowTotask.GetComponentInChildren<SpriteRenderer>().enabled = false;
			Manager.Instance.mainPlayer.arrowTotask.GetComponent<Pointer>().inTask = true;
			Manager.Instance.mainPlayer.TaskTarget.GetComponent<Task>().taskPanel.SetActive(true);
			Manager.Instance.mainPlayer.activeTask = Manager.Instance.mainPlayer.TaskTarget.GetComponent<Task>().taskPanel;
			Manager.Instance.mainPlayer.TaskTarget.GetComponent<Task>().taskPanel.GetComponent<CheckMiniGame>().taskPlace 
			= Manager.Instance.mainPlayer.TaskTarget;
			break;

			case PlayerMovement.Actions.Kill:
			// A running cooldown blocks the kill. Clearing `availableToUse` also blocks later
			// presses until `Kill` finds a target again.
			if (GetComponent<Cooldown>().startTimer)
				return;

			availableToUse = false;

			// Alpha 0.2 is the dimmed look, the same value `Kill` uses when the button is
			// unavailable.
			GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.2f);
			PlayerMovement.killingID x = new PlayerMovement.killingID();
			x.killerID = Manager.Instance.mainPlayerInfo.myData.id;
			// The victim id comes from `mainPlayerInfo.target`, which `Kill` sets while a living
			// crewmate is in range.
			x.id = Manager.Instance.mainPlayerInfo.target.GetComponent<PlayerMovement>().myData.id;

			string json = JsonUtility.ToJson(x);

			// The victim is marked dead before the emit, so `Kill`'s trigger checks stop offering
			// it as a target.
			Manager.Instance.mainPlayerInfo.target.GetComponent<PlayerMovement>().myData.isDead = true;
			SocketIOComponent.instance.socket.Emit("kill", json);

			// The killer is moved onto the target's x and y with z set to 0.
			if (Manager.Instance.mainPlayerInfo.transform.position.x >= Manager.Instance.mainPlayerInfo.target.transform.position.x)
				Manager.Instance.mainPlayerInfo.transform.position = new Vector3(Manager.Instance.mainPlayerInfo.target.transform.position.x , Manager.Instance.mainPlayerInfo.target.transform.position.y, 0f);
			else
				Manager.Instance.mainPlayerInfo.transform.position = new Vector3(Manager.Instance.mainPlayerInfo.target.transform.position.x , Manager.Instance.mainPlayerInfo.target.transform.position.y, 0f);
			// The cooldown restarts with the game's `killCooldown` value, and then the Killing
			// animation flag is set.
			GetComponent<Cooldown>().SetColDown(SocketIOComponent.instance.game.killCooldown);

			Manager.Instance.mainPlayerInfo.animator.SetBool("Killing", true);
			break;


			case PlayerMovement.Actions.Vent:
			// Vent entry emits "vent" with the player's data, starts the enter sequence and plays
			// the vent clip through the `AudioSource` on the Manager object.
			string json2 = JsonUtility.ToJson(Manager.Instance.mainPlayer.myData);
			SocketIOComponent.instance.socket.Emit("vent", json2);
			Manager.Instance.mainPlayer.startVentEnter();
			Manager.Instance.gameObject.GetComponent<AudioSource>().PlayOneShot(Manager.Instance.mainPlayer.ventAudio);
			break;

			case PlayerMovement.Actions.InsideVent:
			// Leaving a vent emits "ventOut" and plays the same clip before starting the exit.
			SocketIOComponent.instance.socket.Emit("ventOut", JsonUtility.ToJson(Manager.Instance.mainPlayer.myData));
			Manager.Instance.gameObject.GetComponent<AudioSource>().PlayOneShot(Manager.Instance.mainPlayer.ventAudio);
			Manager.Instance.mainPlayer.startExitVault();
			break;

			case PlayerMovement.Actions.Task:
			// Starting a task hides the arrow, the gameplay panel and every player's name plate,
			// then stops the body's velocity.
			Manager.Instance.mainPlayer.inTask =true;
			Manager.Instance.mainPlayer.arrowTotask.GetComponentInChildren<SpriteRenderer>().enabled = false;
			Manager.Instance.mainPlayer.arrowTotask.GetComponent<Pointer>().inTask = true;
			Manager.Instance.uiInstance.gameplayPanel.SetActive(false);
				for(int i=0; i< Manager.Instance.players.Count; i++)
				{
					Manager.Instance.players[i].GetComponent<PlayerMovement>().namePlate.SetActive(false);
				}
				Manager.Instance.mainPlayer.body.velocity = Vector2.zero;
                // The panel prefab is copied. A panel with a `RectTransform` is parented to the
                // player's canvas, and any other panel to the main camera. The copy becomes
                // `activeTask` and learns its task object.
                if (Manager.Instance.mainPlayer.TaskTarget.GetComponent<Task>().taskPanel.GetComponent<RectTransform>() != null)
                {
                    GameObject custom;
                    custom = Instantiate(Manager.Instance.mainPlayer.TaskTarget.GetComponent<Task>().taskPanel, Manager.Instance.mainPlayer.canvas.transform);
					Manager.Instance.mainPlayer.activeTask = custom;
					custom.GetComponent<CheckMiniGame>().taskPlace =
				Manager.Instance.mainPlayer.TaskTarget;
				}
				else {
					GameObject custom;
					custom = Instantiate(Manager.Instance.mainPlayer.TaskTarget.GetComponent<Task>().taskPanel, Camera.main.transform);
					Manager.Instance.mainPlayer.activeTask = custom;
					custom.GetComponent<CheckMiniGame>().taskPlace =
				Manager.Instance.mainPlayer.TaskTarget;
				}
			
			break;

			case PlayerMovement.Actions.Security:
				// Security turns on every `LightsLobby` object, then shows the task panel itself
				// rather than a copy.
				for (int r = 0; r < Manager.Instance.uiInstance.LightsLobby.Length; r++) {
					Manager.Instance.uiInstance.LightsLobby[r].SetActive(true);
				}
				Manager.Instance.mainPlayer.activeTask = Manager.Instance.mainPlayer.TaskTarget.GetComponent<Task>().taskPanel;
				Manager.Instance.mainPlayer.TaskTarget.GetComponent<Task>().taskPanel.SetActive(true);
			break;


			case PlayerMovement.Actions.PaintBox:
			break;


			case PlayerMovement.Actions.Sabotage:
			Manager.Instance.mainPlayerInfo.arrowTotask.GetComponent<Pointer>().inTask = true;
				// Each press flips the minimap's visibility, and the light warning is hidden
				// either way.
				if (!Manager.Instance.uiInstance.minimapObj.activeSelf) {
					Manager.Instance.uiInstance.minimapObj.SetActive(true);
				}
				else {
					Manager.Instance.uiInstance.minimapObj.SetActive(false);
				}
				Manager.Instance.uiInstance.lightWarning.SetActive(false);
			break;

			case PlayerMovement.Actions.Report:
			break;
		}
	}

	/// <summary>
	/// While disabled, pointer-up is ignored, so `firsTime` and `Pressed` keep their values.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData) {
		if (disabled)
			return;
		
        Pressed = false; 
		firsTime = false;
    }
}

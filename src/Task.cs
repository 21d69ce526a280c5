/*
 * Component on a task location, linking it to its TaskManager.Task entry, panels and description
 * line. Awake redirects taskPanel to the meeting panel on objects tagged "Buddy". SabotageLight
 * and O2Off serialize the main player's data with JsonUtility and emit it as "lightOff" or "o2Off"
 * on the socket.
 */
using UnityEngine;

public class Task : MonoBehaviour
{

    public bool o2Sabotage ;
    public bool lightSabotage;
    
    public GameObject activateMode;
    public GameObject taskPanel;
    public string O2place;
    public bool activated;
    public GameObject activeTask;
    public GameObject taskdescription;

    /// <summary>
    /// TaskManager.GetTask assigns this when it deals the task to a player.
    /// </summary>
    public TaskManager.Task task;
    public bool up;
    
    private void Awake()
    {
        if (gameObject.CompareTag("Buddy"))
        {
            taskPanel = Manager.Instance.uiInstance.meetingPanel;
        }
    }

    public void SabotageLight()
    {
        string jsonLight = JsonUtility.ToJson(Manager.Instance.mainPlayerInfo.myData);
        SocketIOComponent.instance.socket.Emit("lightOff", jsonLight);
    }
    public void O2Off()
    {
        string jsonLight = JsonUtility.ToJson(Manager.Instance.mainPlayerInfo.myData);
        SocketIOComponent.instance.socket.Emit("o2Off", jsonLight);
    }
}

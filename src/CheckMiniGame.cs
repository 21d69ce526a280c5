/*
 * Handles the lifecycle every task panel shares: it stops player movement on open, closes the
 * panel on meetings, sabotage or game end, and reports completion. GameCompleted sends sabotage
 * repairs to the lightOn or o2On server events and ordinary tasks to the task event. It then
 * starts a 1.2-second timer; when the timer runs out, Update shows the task arrow and name plates
 * again and hides the panel. Every way of closing ends in OnDisable, which calls ExitMiniGame to
 * reset the shared UI and task state.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CheckMiniGame : MonoBehaviour
{
   
    public GameObject[] lights;
    [HideInInspector]
    public TaskManager.Task task;
    public GameObject taskPlace;
    public bool gameCompleted;
    [SerializeField]
    public bool sabotageTask;
    float timer;
    bool startTimer;
    public GameObject closeButton;
    GameObject canvas;

    /// <summary>
    /// Payload for the o2On event. JsonUtility serialises it, so the field name becomes the JSON
    /// key.
    /// </summary>
    public class o2Placement
    {
        public string o2Position;
    }

    private void OnEnable()
    {
        // Zeroes joystick input, the handle and body velocity so the player does not keep moving
        // while the panel is open.
        Manager.Instance.mainPlayerInfo.joystick.input = Vector2.zero;
        Manager.Instance.mainPlayerInfo.joystick.handle.anchoredPosition = Vector2.zero;
        Manager.Instance.mainPlayerInfo.body.velocity = new Vector2(0, 0);
        Manager.Instance.mainPlayerInfo.joystick.transform.GetChild(0).transform.localPosition = new Vector3(0, 0, 0);
        canvas = GameObject.FindWithTag("Canvas");
        gameCompleted = false;
        closeButton.SetActive(true);
        // Panels tagged Security replace the player's limited vision with the full-view object;
        // OnDisable switches them back.
        if (gameObject.CompareTag("Security"))
        {
            Manager.Instance.visionAll.SetActive(true);
            Manager.Instance.mainPlayerInfo.playerVision.SetActive(false);
        }
    }

    

    private void Update()
    {
        // Ordinary tasks close during an oxygen or lights sabotage, and every panel closes when a
        // meeting opens. The inner test keeps dead players out of the sabotage closure but not the
        // meeting one.
        if ((!sabotageTask && (Manager.Instance.o2start || Manager.Instance.electricOff)) || Manager.Instance.MeetingPanel.activeSelf)
            if (!Manager.Instance.mainPlayer.myData.isDead || Manager.Instance.MeetingPanel.activeSelf)
            {
                ExitMiniGame();
                if (gameObject.CompareTag("Security"))
                    for (int i = 0; i < lights.Length; i++)
                        lights[i].SetActive(false);
            }
        // Deactivating the panel triggers OnDisable, which runs ExitMiniGame.
        if (Manager.Instance.gameEnded)
            gameObject.SetActive(false);

        // Runs for 1.2 seconds after completion so the completion indicator stays on screen before
        // the panel hides.
        if(startTimer)
        {
            closeButton.SetActive(false);
            gameCompleted = true;
            timer += Time.deltaTime;
            if (timer >= 1.2f)
            {
                Manager.Instance.mainPlayerInfo.arrowTotask.GetComponentInChildren<SpriteRenderer>().enabled = true;
                Manager.Instance.mainPlayerInfo.arrowTotask.GetComponent<Pointer>().inTask = false;
                EnableNamePlates();
                Manager.Instance.uiInstance.taskCompletedindicator.SetActive(false);
                taskPlace.SetActive(false);
                gameObject.SetActive(false);
                Manager.Instance.mainPlayerInfo.arrowTotask.GetComponent<Pointer>().FindTarget();
                timer = 0;
                startTimer = false;

            }
        }

    }

    public void GameCompleted()
    {
        
        // Returns early on repeat calls, since some mini-games call this every frame once their
        // goal is met.
        if (gameCompleted)
            return;
        gameCompleted = true;
        taskPlace.SetActive(false);
        Manager.Instance.uiInstance.gameplayPanel.SetActive(true);
        // A lights repair skips the task list and the completion sound; the server is told the
        // lights are on and the timer closes the panel.
        if (taskPlace.GetComponent<Task>().lightSabotage)
        {
            string data = JsonUtility.ToJson(Manager.Instance.mainPlayerInfo.myData);

            SocketIOComponent.instance.socket.Emit("lightOn", new object[] { data });
            startTimer = true;
            return;
        }
        if (taskPlace.GetComponent<Task>().o2Sabotage)
        {
            CheckMiniGame.o2Placement o2 = new CheckMiniGame.o2Placement();
            // Sends which oxygen station was fixed, taken from the Task's O2place.
            o2.o2Position = taskPlace.GetComponent<Task>().O2place;
            string data = JsonUtility.ToJson(o2);
            SocketIOComponent.instance.socket.Emit("o2On", new object[] { data });
            startTimer = true;
            return;
        }
        // Moving the indicator to the last sibling index draws it above the other canvas children.
        Manager.Instance.uiInstance.taskCompletedindicator.transform.SetSiblingIndex(canvas.transform.childCount);
        Manager.Instance.uiInstance.taskCompletedindicator.SetActive(true);
        Manager.Instance.mainPlayerInfo.playerTasks.Remove(taskPlace.GetComponent<Task>().task);
        Destroy(taskPlace.GetComponent<Task>().taskdescription);
        Manager.Instance.gameObject.GetComponent<AudioSource>().PlayOneShot(Manager.Instance.taskComplete);
        startTimer = true;
        string data2 = JsonUtility.ToJson(Manager.Instance.mainPlayerInfo.myData);
        Manager.Instance.mainPlayerInfo.inTask = false;
        SocketIOComponent.instance.socket.Emit("task", new object[] { data2 });
        // Objects tagged Task are destroyed four seconds later, after the 1.2-second timer has
        // already hidden them.
        if (taskPlace.CompareTag("Task"))
            Destroy(gameObject, 4f);

    }
    public  void ExitMiniGame()
    {
        Manager.Instance.uiInstance.taskCompletedindicator.SetActive(false);
        Manager.Instance.uiInstance.gameplayPanel.SetActive(true);
        Manager.Instance.mainPlayerInfo.inTask = false;
        Manager.Instance.mainPlayerInfo.arrowTotask.GetComponent<Pointer>().inTask = false;
        // Impostors never get the task arrow back here.
        if (!Manager.Instance.mainPlayer.myData.isImposter)
            Manager.Instance.mainPlayerInfo.arrowTotask.GetComponentInChildren<SpriteRenderer>().enabled = true;
        Manager.Instance.mainPlayerInfo.activeTask.SetActive(false);
        EnableNamePlates();
        if (taskPlace.CompareTag("Task"))
            Destroy(gameObject, 4f);
    }

    public void EnableNamePlates()
    {
        for (int i = 0; i < Manager.Instance.players.Count; i++)
        {
            Manager.Instance.players[i].GetComponent<PlayerMovement>().namePlate.SetActive(true);
        }
    }

    /// <summary>
    /// Runs on every close, including the one the timer causes, so the shared UI is reset and the
    /// timer is cleared for the next opening.
    /// </summary>
    private void OnDisable()
    {
        Manager.Instance.uiInstance.taskCompletedindicator.SetActive(false);
        ExitMiniGame();
        timer = 0;
        startTimer = false;
        if (CompareTag("Security"))
        {
            Manager.Instance.visionAll.SetActive(false);
            Manager.Instance.mainPlayerInfo.playerVision.SetActive(true);
        }
    }
}

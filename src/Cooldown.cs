/*
 * Counts down a cooldown once SetColDown starts it, showing the remaining whole seconds on every
 * locker overlay and keeping the matching controls locked until then. The modes field decides what
 * is locked: kill lockers only, sabotage buttons made non-interactable, or the shared use button
 * disabled only while it is in meet mode. When the time drops below zero, the lockers are
 * hidden, buttons and the use button are re-enabled, and the timer stops until SetColDown is
 * called again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cooldown : MonoBehaviour
{
    public bool startTimer;
    private float setTime;
    public Button[] buttons;
    public GameObject[] locker;
    /// <summary>
    /// Indexed in step with locker, so buttons and timerTxt need at least as many entries as
    /// locker.
    /// </summary>
    public Text[] timerTxt;

    public Actions modes;

    public enum Actions
    {
        Kills,
        Sabotages,
        meet
    }

    private void Update()
    {
        if (!startTimer)
            return;

        setTime -= Time.deltaTime;
        // The cast truncates toward zero: with 2.7 s left the text shows 2, and it shows 0 for the
        // whole last second.
        var time = (int) setTime;
        switch (modes)
        {
            case Actions.Kills:
            {
                for (var i = 0; i < locker.Length; i++)
                {
                    locker[i].SetActive(true);
                    timerTxt[i].text = time.ToString();
                }

                if (setTime <= 0)
                    for (var j = 0; j < locker.Length; j++)
                    {
                        locker[j].SetActive(false);
                    }
                break;
            }
            case Actions.Sabotages:
            {
                for (var i = 0; i < locker.Length; i++)
                {
                    // Buttons are made non-interactable only while the minimap button is hidden;
                    // the expiry block below restores them.
                    if(!Manager.Instance.uiInstance.minimapBtn.activeSelf) buttons[i].interactable = false;
                    locker[i].SetActive(true);
                    timerTxt[i].text = time.ToString();
                }

                break;
            }
            case Actions.meet:
            {
                // The lock follows the use button's activity every frame, so the overlay appears
                // and disappears as it switches to and from Meet.
                if (Manager.Instance.mainPlayerAction.useButton.activity == PlayerMovement.Actions.Meet)
                {
                    Manager.Instance.mainPlayerAction.useButton.GetComponent<JoyButton>().disabled = true;
                    for (var i = 0; i < locker.Length; i++)
                    {
                        locker[i].SetActive(true);
                        timerTxt[i].text = time.ToString();
                    }
                }
                else
                {
                    Manager.Instance.mainPlayerAction.useButton.GetComponent<JoyButton>().disabled = false;
                    for (var k = 0; k < locker.Length; k++)
                    {
                        locker[k].SetActive(false);
                    }
                }

                if (setTime <= 0)
                {
                    gameObject.SetActive(false);
                }

                break;
            }
        }

        // The expiry block runs once, because startTimer is cleared below and later frames return
        // at the top.
        if (!(setTime < 0))
            return;
        if (modes == Actions.Sabotages)
        {
            for (var i = 0; i < locker.Length; i++)
            {
                buttons[i].interactable = true;
            }
        }

        for (var j = 0; j < locker.Length; j++)
        {
            locker[j].SetActive(false);
        }

        startTimer = false;
        Manager.Instance.mainPlayerAction.useButton.GetComponent<JoyButton>().disabled = false;
    }

    /// <summary>
    /// Restarts from the given seconds even if a countdown is already running; for example, 5 gives
    /// about five seconds of lock.
    /// </summary>
    public void SetColDown(int time)
    {
        startTimer = true;
        setTime = time;
    }
}

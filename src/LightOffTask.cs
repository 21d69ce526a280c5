/*
 * Completes the lights minigame once every switch in `radar` has stayed on for an unbroken half
 * second. It then sets `LightOn` and reports completion through `CheckMiniGame`, and `LightToggle`
 * ignores clicks from then on.
 */
using UnityEngine;

public class LightOffTask : MonoBehaviour
{
    public GameObject[] radar;

    public GameObject indicator;

    private float timer;

    public bool LightOn;

    // Update is called once per frame
    void Update()
    {

        if (!LightOn)
        {
            if (CheckSwitch())
            {
                // Turning any switch off resets the timer. For example, 0.3 s with all switches
                // on, then one switch off, starts the count again from zero.
                timer += Time.deltaTime;
                if (timer >= 0.5f)
                {
                    LightOn = true;
                    timer = 0;
                    GetComponent<CheckMiniGame>().GameCompleted();
                }
            }
            else
                timer = 0;
        }
        else
            timer = 0;
    }

    private void OnDisable()
    {
        // Re-enabling resets `LightOn`, but the indicator is hidden on disable only after
        // completion.
        if (LightOn)
            indicator.SetActive(false);
    }

    private void OnEnable()
    {
        LightOn = false;
    }

    private bool CheckSwitch()
    {

        // An empty `radar` counts as all on, so the task completes after 0.5 s.
        for (int i = 0; i < radar.Length; i++)
        {
            if (!radar[i].GetComponent<LightToggle>().switchClick)
                return false;
        }
        return true;
    }
}

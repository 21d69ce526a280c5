/*
 * Runs a hold-to-fill mini-game: StartFuel and StopFuel set a flag that Update reads each frame.
 * While fueling, three pipe images fill one after another; once the third is full, the target
 * fills and the source empties. Releasing drains the pipes in reverse order. A full target marks
 * the game complete and hides the pipes.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyingFuel : MonoBehaviour
{
    public Image fuel;
    public Image objectToFuel;
    /// <summary>
    /// Needs at least three entries, because indices 0 to 2 are filled in order and index 2 gates
    /// the transfer.
    /// </summary>
    public Image[] pipeFuel;
    public GameObject darkLight;
    private bool fueling;
    private bool fueled;
    /// <summary>
    /// Index of the pipe being filled or drained; it climbs to 3 while filling and falls to -1
    /// while draining.
    /// </summary>
    private int i;

    public void OnEnable()
    {
        i = 0;
        fueled = false;
        fueling = false;
        objectToFuel.fillAmount = 0;
        fuel.fillAmount = 1;
        for (var j = 0; j < pipeFuel.Length; j++)
        {
            pipeFuel[j].fillAmount = 0;
        }
    }

    private void Update()
    {
        var checkMiniGame = GetComponent<CheckMiniGame>();
        if (objectToFuel.fillAmount >= 1)
        {
            darkLight.SetActive(false);
            checkMiniGame.GameCompleted();
        }

        if (fueled)
        {
            for (var j = 0; j < pipeFuel.Length; j++)
            {
                pipeFuel[j].gameObject.SetActive(false);
            }
        }

        if (fueled)
            return;

        if (fueling)
        {
            if (objectToFuel.fillAmount >= 1)
            {
                fueled = true;
            }

            if (i <= 2)
            {
                // Each pipe fills at twice fillAmount per second, so about half a second per pipe.
                pipeFuel[i].fillAmount += Time.deltaTime * 2;
                if (pipeFuel[i].fillAmount >= 1)
                {
                    i++;
                }
            }

            if (pipeFuel[2].fillAmount >= 1)
            {
                // At one fifth per second, the target needs about five seconds of holding to fill.
                objectToFuel.fillAmount += Time.deltaTime / 5;
                fuel.fillAmount -= Time.deltaTime / 5;
            }
        }
        else
        {
            if (i < 0)
                return;

            pipeFuel[i].fillAmount -= Time.deltaTime * 2;
            if (pipeFuel[i].fillAmount <= 0)
            {
                i--;
            }
        }
    }

    public void StartFuel()
    {
        if (fueled)
        {
            i = 0;
            return;
        }

        i = 0;
        fueling = true;
    }

    public void StopFuel()
    {
        if (fueled)
        {
            i = 0;
            return;
        }

        i = 2;
        fueling = false;
    }
}

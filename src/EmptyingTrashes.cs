/*
 * Fills a red bar while the lever is held, drives the pull and vibration animations, and reports
 * completion once the bar is full.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EmptyingTrashes : MonoBehaviour
{
    public Animator pullingDown;
    public Animator vibrateTrash;
    bool trashingBar = false;
    public Image redBar;
    

    private void Update()
    {
        // Checked every frame once the bar is full; CheckMiniGame ignores the repeated calls after
        // the first.
        if (redBar.fillAmount >= 1)
        {

            GetComponent<CheckMiniGame>().GameCompleted();
        }
        if (trashingBar == true)
        {
            // Dividing by 2.5 fills the bar after 2.5 seconds of holding in total; letting go
            // pauses the fill without resetting it.
            redBar.fillAmount += Time.deltaTime / 2.5f;
        }
    }


    public void trashing()
    {
        trashingBar = true;
        pullingDown.enabled = true;
        vibrateTrash.enabled = true;
        pullingDown.SetBool("Trash", true);
        vibrateTrash.SetBool("VibrateTrash", true);
    }

    public void stopTrashing()
    {
        trashingBar = false;
        pullingDown.enabled = false;
        vibrateTrash.enabled = false;
        pullingDown.SetBool("Trash", false);
        vibrateTrash.SetBool("VibrateTrash", false);
    }
}

/*
 * Makes one hold-to-press button of the hand mini-game. Pointer down starts holding, and after 3
 * seconds held the button marks its own side (up or down, chosen by handUp) as pressed on the
 * parent HandDownSabotage. Releasing the pointer clears that side's flag. When both sides are
 * pressed it asks the parent to check the win; otherwise, after 7 seconds of holding, it asks
 * anyway.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class Hand : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool handUp;
    public bool holding = false;
    float timer = 0;

    public void OnPointerUp(PointerEventData eventData)
    {
        holding = false;
        timer = 0;
        HandDownSabotage handDownSabotage = this.GetComponentInParent<HandDownSabotage>();
        
        if (handUp)
        {
            handDownSabotage.handDown_up = false;

        }
        else
        {
            handDownSabotage.handDown_down = false;

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (holding)
        {
            timer += Time.deltaTime;
            // From 3 seconds on, this block runs every frame, setting the flag again each frame
            // until the pointer is released or a check runs.
            if (timer >= 3)
            {
                HandDownSabotage handDownSabotage = this.GetComponentInParent<HandDownSabotage>();
                
                if (handUp)
                {
                    handDownSabotage.handDown_up = true;
                }
                else
                {
                    handDownSabotage.handDown_down = true;
                }


                if (handDownSabotage.handDown_down && handDownSabotage.handDown_up)
                {
                    handDownSabotage.checkWin();
                    holding = false;
                    timer = 0;
                }
                else
                {
                    if (timer >= 7)
                    {
                        timer = 0;
                        holding = false;
                        handDownSabotage.checkWin();
                    }

                }
            }
        }
        else
        {
            timer = 0;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        holding = true;
    }
}

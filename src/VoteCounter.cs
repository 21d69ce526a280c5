/*
 * Records one vote: marks this voter done, disables selfpanel's Button, adds one to the target's
 * VoteCounter.voteCount and hides votePanel.
 */
using UnityEngine;

public class VoteCounter : MonoBehaviour
{
    public GameObject selfpanel;
    public GameObject votePanel;
    public GameObject player;
    public int voteCount;
    public bool voted;

 
    public void SetVote(GameObject panel)
    {
        voted = true;
        selfpanel.GetComponent<UnityEngine.UI.Button>().enabled = false;
        // The panel passed in must carry a VoteCounter, or this line throws on null.
        panel.GetComponent<VoteCounter>().voteCount++;
        votePanel.SetActive(false);
        
    }
}

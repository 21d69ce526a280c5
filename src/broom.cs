/*
 * Reports the mini-game as completed on the first frame with no rubbish-tagged object, then stops
 * searching, so it reports once.
 */
using UnityEngine;

public class broom : MonoBehaviour
{
    private bool cheek=true;

    // Update is called once per frame
    void Update()
    {
        if (cheek)
        {
            findRubbish();
        }
    }

    void findRubbish()
    {
        if (!GameObject.FindWithTag("rubbish"))
        {
           gameObject.GetComponent<CheckMiniGame>().GameCompleted();
           cheek = false;
        }
    }
}

/*
 * Watches each frame for a miniCoin-tagged object, logging its name while one exists; once none is
 * found, it reports the mini-game completed and stops the check.
 */
using UnityEngine;

public class cheekMissionOfCharghesh : MonoBehaviour
{
   private bool cheek=true;
    // Update is called once per frame
    void Update()
    {
        if (cheek)
        {
            GameObject coin = GameObject.FindWithTag("miniCoin");
            if (coin != null)
                Debug.Log(coin.name);
            if(coin == null)
            {
                GetComponent<CheckMiniGame>().GameCompleted();
                cheek = false;
            }
        }
    }
}

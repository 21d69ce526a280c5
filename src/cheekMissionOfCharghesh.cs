/*
 * Watches each frame for a miniCoin-tagged object, logging its name while one exists and stopping
 * the check once none is found.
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
                cheek = false;
            }
        }
    }
}

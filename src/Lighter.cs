/*
 * Shows the image white while lightOn is set, then after one second of accumulated time turns it
 * gray and clears the flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Lighter : MonoBehaviour
{
   public float timer;
   public bool lightOn;


   private void Update()
   {
       if (lightOn)
       {
           timer += Time.deltaTime;
           GetComponent<Image>().color=Color.white;
           if (timer >= 1)
           {
               timer = 0;
               lightOn = false;
               GetComponent<Image>().color=Color.gray;
           }
       }
   }
}

/*
 * Once activated, waits just over 15 seconds of game time, sets OpenDoor on every door's Animator,
 * then resets, so it must be activated again.
 */
using UnityEngine;

public class ElectricalDoor : MonoBehaviour
{
    public bool activated;
    public GameObject[] doors;
    private float timer;

    // Update is called once per frame
    void Update()
    {
        if(!activated){ return; }
        timer += Time.deltaTime;
        if(timer > 15){
            for(int e = 0; e < doors.Length; e++){
                doors[e].GetComponent<Animator>().SetBool("OpenDoor",true);
            }
            activated = false;
            timer = 0;
        }
    }
}

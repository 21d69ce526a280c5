/*
 * Runs the hand mini-game. Start spawns the Hand prefab at handPos and sets its side from the
 * task's up value, and Update mirrors the two side flags onto their lights each frame. checkWin
 * shows granted and reports completion to CheckMiniGame when both flags are set. Otherwise it
 * plays the failure sound, clears both flags and the hold, and shows the rejected banner.
 */
using UnityEngine;

public class HandDownSabotage : MonoBehaviour
{
    [SerializeField]
    private GameObject hand, handPos;
    public bool handDown_down = false;
    public GameObject light_down;
    public bool handDown_up = false;
    public GameObject granted, rejected;
    public GameObject light_up;
    GameObject hand_temp;
    [SerializeField]
    private AudioSource sound;
    [SerializeField]
    private AudioClip failed;

    // Start is called before the first frame update
    void Start()
    {
        hand_temp = Instantiate(hand, handPos.transform.position, Quaternion.identity, gameObject.transform);
        hand_temp.GetComponent<Hand>().handUp = GetComponent<CheckMiniGame>().taskPlace.GetComponent<Task>().up;
    }

    // Update is called once per frame
    void Update()
    {
        if (handDown_down)
        {
            light_down.SetActive(true);
        }
        else
        {
            light_down.SetActive(false);
        }

        if (handDown_up)
        {
            light_up.SetActive(true);
        }
        else
        {
            light_up.SetActive(false);
        }
    }

    public void checkWin()
    {
        if (handDown_down && handDown_up)
        {
            granted.SetActive(true);
            GetComponent<CheckMiniGame>().GameCompleted();
        }
        else
        {
            sound.PlayOneShot(failed);
            // Invoke finds deactivebanner by its name, so renaming that method would leave the
            // banner shown without any compile error.
            Invoke("deactivebanner", 3);
            hand_temp.GetComponent<Hand>().holding = false;
            handDown_down = false;
            handDown_up = false;
            rejected.SetActive(true);
        }
    }

    private void deactivebanner()
    {
        rejected.SetActive(false);
    }
}

/*
 * Runs a fuel game in one of two modes, chosen by emptyfuel. Holding either fills the pipe over
 * five seconds or drains it while filling a second image. Completion is reported once the pipe is
 * full or empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Fueling : MonoBehaviour
{

    public Image pipePink;
    public bool fuel;
    public GameObject kidFlower;
    public GameObject completedFlower;
    [SerializeField]
    Image greenLight;

    // for the Trashing
    public Image lolePink;
    public bool emptyfuel;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (emptyfuel == false)
        {
            if (fuel == true)
            {
                pipePink.fillAmount += Time.deltaTime / 5;
            }
            if (pipePink.fillAmount >= 1)
            {
                // GameCompleted returns early after its first call, so calling it every frame
                // still reports only once.
                lolePink.fillAmount += Time.deltaTime;
                GetComponent<CheckMiniGame>().GameCompleted();
            }
        }
        else
        {
            if (fuel == true)
            {
                pipePink.fillAmount -= Time.deltaTime / 5;
                lolePink.fillAmount += Time.deltaTime * 2;
            }
            // When draining finishes, the kid flower is replaced by the completed one and the
            // light turns white.
            if (pipePink.fillAmount <= 0)
            {
                greenLight.color = Color.white;
                lolePink.gameObject.SetActive(false);
                kidFlower.SetActive(false);
                completedFlower.SetActive(true);
                GetComponent<CheckMiniGame>().GameCompleted();
            }
        }
    }

    public void fueling()
    {
        fuel = true;
    }

    public void unfuel()
    {
        fuel = false;
    }
}

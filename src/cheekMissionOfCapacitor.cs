/*
 * On start, puts each capacitor object into a different random slot, then polls the Reservoir's
 * swipe_up flag and reports completion once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class cheekMissionOfCapacitor : MonoBehaviour
{
    public GameObject[] objects;
    public List<RectTransform> positions;
    bool cheek = true;
   

    // Start is called before the first frame update
    void Start()
    {

        for (int i = 0; i < objects.Length; i++)
        {
            // Each chosen slot is removed from the list, so no two objects share a position;
            // positions needs at least as many entries as objects.
            int index = UnityEngine.Random.Range(0, positions.Count);
            objects[i].GetComponent<RectTransform>().anchoredPosition = positions[index].anchoredPosition;
            positions.Remove(positions[index]);
            
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (cheek)
        {
            if (GameObject.Find("Reservoir").GetComponent<swipe_up>().cheekMission)
            {
                GetComponent<CheckMiniGame>().GameCompleted();
                cheek = false;
            }

        }
    }

    
}

/*
 * Runs a three-stage door game. A hit while the current door's marker is on target hides that door
 * and its black screen, then shows the next pair.
 */
using UnityEngine;

public class CageDoors : MonoBehaviour
{
    public GameObject[] doors;
    public GameObject[] blackscreen;
    public int successStage;
    
    public void HitTarget()
    {
        
        if (doors[successStage].GetComponent<Door>().Marker.GetComponent<Marker>().onTarget )
        {
            doors[successStage].SetActive(false);
            blackscreen[successStage].SetActive(false);
            doors[successStage].GetComponent<Door>().Marker.GetComponent<Marker>().enabled = false;
            
            successStage++;
            // Stopping at three means doors[3] is never read; Update then reports completion.
            if (successStage >= 3)
                return;
            blackscreen[successStage].SetActive(true);
            doors[successStage].SetActive(true);
        }
    }
    private void Update()
    {
        if (successStage >= 3)
        {
            GetComponent<CheckMiniGame>().GameCompleted();

        }
    }
}

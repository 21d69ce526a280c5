using UnityEngine;

/*
  =====> whole map
          black screen 
                for mask *1
    
            normal
             for mask *2

this code must run when ghost just spawned

*1 this mask hide black screen
*2: this mask hide others
 these all mask must hide when black screen not is active
  */
public class VisionEnabled : MonoBehaviour
{
    public GameObject[] disableMasks;
    public GameObject[] enableMasks;

    void OnEnable()
    {
        if (Manager.Instance.mainPlayerInfo.myData.isDead == false) return;
        for (int i = 0; i < disableMasks.Length; i++)
        {
            Destroy(disableMasks[i]);
            enableMasks[i].transform.localPosition = new Vector3(enableMasks[i].transform.localPosition.x, -3.7f, enableMasks[i].transform.localPosition.z);
            enableMasks[i].transform.localScale = new Vector3(enableMasks[i].transform.localScale.x, 3.966534f, enableMasks[i].transform.localScale.z);
        }

    }
}

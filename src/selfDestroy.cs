/*
 * Deactivates its object, rather than destroying it, when a 3D collider enters its trigger or when
 * activeSelf is called.
 */
using UnityEngine;

public class selfDestroy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("in");
       gameObject.SetActive(false);
       
    }
    
    public void activeSelf()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Declares a KeypadTask MonoBehaviour whose Start and Update hooks are empty.
 */
using UnityEngine;

public class KeypadTask : MonoBehaviour
{

    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

  
}

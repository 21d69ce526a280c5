/*
 * Declares a MonoBehaviour whose Start and Update hooks are empty.
 */
using UnityEngine;

public class MeshTraining : MonoBehaviour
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

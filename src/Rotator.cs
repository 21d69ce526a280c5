using UnityEngine;

public class Rotator : MonoBehaviour
{
    [Range(0,500)]
    [SerializeField]
    private float speed;
    [SerializeField]
    private bool reverseRotate;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!reverseRotate)
            transform.Rotate(0, 0, speed * Time.deltaTime);
        else
            transform.Rotate(0, 0, -speed * Time.deltaTime);
    }
}

/*
 * On start, moves the object to a random x between startPoint and endPoint, keeping its y and z.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    private void Start()
    {
        GetComponent<Transform>().position = new Vector3(Random.Range(startPoint.position.x,endPoint.position.x), GetComponent<Transform>().position.y, GetComponent<Transform>().position.z);

    }

}

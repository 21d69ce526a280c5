/*
 * Makes a piece of rubbish draggable: it spins at a random per-frame rate, stays clamped inside
 * the camera view, and follows the pointer while dragged. It stops accepting drags once it touches
 * a broom-tagged collider, and it deactivates when it leaves any trigger.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class Rubbish : MonoBehaviour, IDragHandler
{
    private Rigidbody2D body;
    public float RandomRotationStrenght;
    private bool canDrag=true;
    private void OnTriggerExit2D(Collider2D col)
    {
       gameObject.SetActive(false);
    }

    private void Start()
    {
       // A rate between -1 and 1 degrees per frame, so pieces turn either way.
       RandomRotationStrenght=UnityEngine.Random.Range(-1f,1f);
        body=GetComponent<Rigidbody2D>();
    }

    private void Update()
    {

        var camera = Camera.main;
        transform.position = new Vector3(
            Mathf.Clamp(transform.position.x,camera.ViewportToWorldPoint(Vector3.zero).x+0.3f, camera.ViewportToWorldPoint(Vector3.right).x-2f),
            Mathf.Clamp(transform.position.y,camera.ViewportToWorldPoint(Vector3.zero).y+1.7f, camera.ViewportToWorldPoint(Vector3.up).y-1.7f),
            transform.position.z);
        
        transform.Rotate(0,0,RandomRotationStrenght);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("broom"))
        {
            canDrag = false;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (canDrag)
        {
            var touchPos = Input.mousePosition;
            // A z of 10 sets the distance from the camera for the conversion.
            touchPos.z = 10f;
            transform.position = Camera.main.ScreenToWorldPoint(touchPos);
        }
    }
    
     
}

/*
 * Tags its object "Imposter" on Awake and tracks vent contact through 2D triggers. Entering a
 * collider tagged "Vent" sets status to Vent and remembers that Vent, and leaving one resets
 * status to Default.
 */
using UnityEngine;

public class Imposter : MonoBehaviour
{
    public Action status;
    public Vent vent;
    public enum Action
    {
        Default,
        Kill,
        Report,
        Vent,
        InsideVent,
        Sabotage
    }
    private void Awake()
    {
        gameObject.tag = "Imposter";
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.CompareTag("Vent"))
        {
            status = Action.Vent;
            vent = other.gameObject.GetComponent<Vent>();
        }
    }

    public void OnTriggerExit2D(Collider2D other) 
    {
        if(other.gameObject.CompareTag("Vent"))
            status = Action.Default;
    }
}

/*
 * Moves a player from this vent to another. TransformPlayer hands this vent's character to the
 * destination vent and teleports the character there. It shows the destination's connectedVents
 * and hides this vent's, and records the new vent on PlayerMovement. It then hides the name plate
 * and the body, glasses and shadow sprites, and moves playerVision to the new position.
 */
using UnityEngine;

public class Vent : MonoBehaviour
{
    public GameObject connectedVents ;
    public GameObject character;
    public bool inVent;
    
    // Update is called once per frame
    private void Update()
    {
    
    }

    public void startEnter()
    {
        
    }
    public void TransformPlayer(GameObject newVent)
    {
        // character must carry a PlayerMovement and newVent a Vent, or the lines below throw on
        // null.
        PlayerMovement player = character.GetComponent<PlayerMovement>();
        Vent selectedVent = newVent.GetComponent<Vent>();

        selectedVent.character = character;
        character.transform.position   = newVent.transform.position;
        selectedVent.character = character;
        selectedVent.connectedVents.SetActive(true);
        player.vent = newVent.GetComponent<Vent>();

               player.namePlate.SetActive(false); 
        player.GetComponent<SpriteRenderer>().enabled = false; 
        player.glasses.GetComponent<SpriteRenderer>().enabled = false; 
        player.shadow.GetComponent<SpriteRenderer>().enabled = false;
        player.playerVision.transform.position = character.transform.position;
        // Done last, so if newVent is this same vent its connectedVents ends hidden even though it
        // was just activated.
        connectedVents.SetActive(false);
    }
}

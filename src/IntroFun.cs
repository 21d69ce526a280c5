/*
 * Start enables the object's AudioSource unless the audio preference is 1, the muted value
 * MuteAudio stores. IntroFunction ends the intro: it moves the player and its parts to layer 8,
 * removes sprite masking, marks introOver, hides this object, and enables the player's collider
 * and checkSorting.
 */
using UnityEngine;

public class IntroFun : MonoBehaviour
{
    [SerializeField]
    private AudioClip introclip;

    private void Start()
    {
        if (PlayerPrefs.GetInt("audio") == 1)
        {
            GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            GetComponent<AudioSource>().enabled = true;
        }
    }

    public void IntroFunction()
    {
        GetComponentInParent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
        PlayerMovement plme = GetComponentInParent<PlayerMovement>();

        plme.bodyWear.layer = 8;
        plme.namePlate.layer = 8;
        plme.glasses.layer = 8;
        plme.hats.layer = 8;
        plme.pants.layer = 8;
        plme.glasses.layer = 8;
        plme.defaultGlass.layer = 8;
        plme.shadow.layer = 8;
        plme.gameObject.layer = 8;
        plme.introOver = true;

        plme.glassesSprite.maskInteraction = SpriteMaskInteraction.None;
        plme.pantSprite.maskInteraction = SpriteMaskInteraction.None;
        plme.bodySprite.maskInteraction = SpriteMaskInteraction.None;
        plme.hatsSprite.maskInteraction = SpriteMaskInteraction.None;
        // Deactivating its own GameObject does not stop this method, so the two lines after it
        // still run.
        gameObject.SetActive(false);
        plme.GetComponentInParent<BoxCollider2D>().enabled = true;
        GetComponentInParent<PlayerMovement>().checkSorting.SetActive(true);
    }
}

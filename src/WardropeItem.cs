/*
 * Restores the player's saved outfit when the wardrobe opens and lets each clothing slot go back
 * to its default piece. On enable, a coroutine compares the ids stored in PlayerPrefs with the
 * ClosetItem children under each category parent and equips the matches. Each reset method whitens
 * that category's item tints, swaps the worn object for a fresh default instance on the character,
 * and writes "None" to both SkinsManager and PlayerPrefs. setColor keeps exactly one tab button
 * highlighted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WardropeItem : MonoBehaviour
{
    public GameObject mask;
    public GameObject pant;
    public GameObject 	body;
    public GameObject	glass;
    public GameObject	hat;
    public GameObject        defaultHat;
    public GameObject        defaultBody;
    public GameObject        defaultPant;
    public GameObject        defaultGlass;
    public GameObject pantParent;
    public GameObject glassParent;
    public GameObject hatParent;
    public GameObject bodyParent;
    
    [SerializeField] Image[] buttons;
    [SerializeField] Color deactive;
    
    public void OnEnable()
    {
        StartCoroutine(CheckCloth());
    }

    IEnumerator CheckCloth()
    {
        // The restore runs 0.2 seconds after enabling rather than in the same frame as OnEnable.
        yield return new WaitForSeconds(0.2f);
        
        // Starts at index 1, so child 0 of each parent is never compared; every later child needs
        // a ClosetItem or reading its id fails.
        for (int i = 1; i < hatParent.transform.childCount; i++)
        {
            // Every child whose id equals the saved string is equipped, so duplicate ids would
            // each be equipped in turn.
            if (PlayerPrefs.GetString("hatNumber") == hatParent.transform.GetChild(i).GetComponent<ClosetItem>().id)
            {
                hatParent.transform.GetChild(i).GetComponent<ClosetItem>().EquipItem();

            }
        }
        for (int i = 1; i < bodyParent.transform.childCount; i++)
        {
            // The key "bodyWaerNumber" must be spelled exactly as ResetBody writes it, or the
            // saved body is never found.
            if (PlayerPrefs.GetString("bodyWaerNumber") == bodyParent.transform.GetChild(i).GetComponent<ClosetItem>().id)
            {
                bodyParent.transform.GetChild(i).GetComponent<ClosetItem>().EquipItem();

            }
        }
        for (int i = 1; i < pantParent.transform.childCount; i++)
        {
            if (PlayerPrefs.GetString("pantsNumber") == pantParent.transform.GetChild(i).GetComponent<ClosetItem>().id)
            {
                pantParent.transform.GetChild(i).GetComponent<ClosetItem>().EquipItem();

            }
        }
        for (int i = 1; i < glassParent.transform.childCount; i++)
        {
            if (PlayerPrefs.GetString("glassesNumber") == glassParent.transform.GetChild(i).GetComponent<ClosetItem>().id)
            {
                glassParent.transform.GetChild(i).GetComponent<ClosetItem>().EquipItem();

            }
        }
    }

    public void ResetHat()
    {
        // Tints come from the wardrobe held by SocketIOComponent.instance, not this object's own
        // hatParent, again skipping child 0.
        for (int i = 1; i < SocketIOComponent.instance.wardrope.hatParent.transform.childCount; i++)
        {
            SocketIOComponent.instance.wardrope.hatParent.transform.GetChild(i).GetComponent<Image>().color = Color.white;
        }

        Destroy(hat);
        // The new default goes under characterDrope and is moved last so it draws above earlier UI
        // siblings.
        hat = Instantiate(defaultHat, SocketIOComponent.instance.characterDrope.transform);
        hat.transform.SetAsLastSibling();
        // Memory and saved state are both set to "None" so the running game and the next restore
        // agree.
        SkinsManager.hatNumber = "None";
        PlayerPrefs.SetString("hatNumber", "None");
    }
    public void ResetBody()
    {
        for (int i = 1; i < SocketIOComponent.instance.wardrope.bodyParent.transform.childCount; i++)
        {
            SocketIOComponent.instance.wardrope.bodyParent.transform.GetChild(i).GetComponent<Image>().color = Color.white;
        }
        Destroy(body);
        body = Instantiate(defaultBody, SocketIOComponent.instance.characterDrope.transform);
        body.transform.SetAsLastSibling();
        SkinsManager.bodyWaerNumber = "None";
        PlayerPrefs.SetString("bodyWaerNumber", "None");
    }
    public void ResetPants()
    {
        for (int i = 1; i < SocketIOComponent.instance.wardrope.pantParent.transform.childCount; i++)
        {
            SocketIOComponent.instance.wardrope.pantParent.transform.GetChild(i).GetComponent<Image>().color = Color.white;
        }
        Destroy(pant);
        pant = Instantiate(defaultPant, SocketIOComponent.instance.characterDrope.transform);
        pant.transform.SetAsLastSibling();
        SkinsManager.pantsNumber = "None";
        PlayerPrefs.SetString("pantsNumber", "None");
    }
    public void ResetGlass()
    {
        for (int i = 1; i < SocketIOComponent.instance.wardrope.glassParent.transform.childCount; i++)
        {
            SocketIOComponent.instance.wardrope.glassParent.transform.GetChild(i).GetComponent<Image>().color = Color.white;
        }
        // The object held in mask is the one replaced by the default glass instance.
        Destroy(mask);
        mask = Instantiate(defaultGlass, SocketIOComponent.instance.characterDrope.transform);
        mask.transform.SetAsLastSibling();
        SkinsManager.glassesNumber = "None";
        PlayerPrefs.SetString("glassesNumber", "None");
    }

    /// <summary>
    /// Every button and its first child are greyed, then only btn is whitened; each button needs an
    /// Image child at index 0.
    /// </summary>
    public void setColor(Image btn)
    {
        foreach (Image item in buttons)
        {
            item.color = deactive;
            item.transform.GetChild(0).GetComponent<Image>().color = deactive;
        }
        btn.color = Color.white;
        btn.transform.GetChild(0).GetComponent<Image>().color = Color.white;
    }
}

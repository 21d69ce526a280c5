/*
 * Drives one wardrobe button for a hat, pants, body wear or glasses item. On Start it equips
 * itself if its id matches the id saved in PlayerPrefs for its type, so the last choice appears
 * again. EquipItem finds the matching prefab in the SkinsManager lists and swaps it into the
 * character preview under characterDrope. It then records the id in a static SkinsManager field
 * and in PlayerPrefs, and tints its own button as selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClosetItem : MonoBehaviour
{
    public RawImage image;
    /// <summary>
    /// Must be exactly "hats", "pants", "body" or "glasses"; any other value makes Start and
    /// EquipItem do nothing.
    /// </summary>
    public string type;
    public string id;
    public Color selectedColor;

    void Start()
    {
        // Each type has its own PlayerPrefs key. The body key is spelled "bodyWaerNumber" and must
        // match the key in EquipItem, or saved body choices are not found.
        switch (type)
        {
            case "hats":
                if (PlayerPrefs.GetString("hatNumber") == id)
                {
                    EquipItem();
                }
                break;
            case "pants":
                if (PlayerPrefs.GetString("pantsNumber") == id)
                {
                    EquipItem();
                }
                break;
            case "body":
                if (PlayerPrefs.GetString("bodyWaerNumber") == id)
                {
                    EquipItem();
                }
                break;
            case "glasses":
                if (PlayerPrefs.GetString("glassesNumber") == id)
                {
                    EquipItem();
                }
                break;
        }

    }
    public void EquipItem()
    {
        switch (type)
        {
            case "hats":

                // Resets the other buttons in the hat list to white. The loop starts at child 1,
                // so child 0 is left as it is.
                for (int i = 1; i < SocketIOComponent.instance.wardrope.hatParent.transform.childCount; i++)
                {
                    SocketIOComponent.instance.wardrope.hatParent.transform.GetChild(i).GetComponent<Image>().color = Color.white;
                }


                // A skin matches when its skin tag equals this id. The first match replaces the
                // previous preview and the loop stops.
                for (int i = 0; i < SocketIOComponent.instance.skinsManager.hatSkins.Count; i++)
                {
                    if (SocketIOComponent.instance.skinsManager.hatSkins[i].GetComponent<Skin>().skin.tag == id)
                    {


                        Destroy(SocketIOComponent.instance.wardrope.hat);

                        Debug.Log(SocketIOComponent.instance.skinsManager.hatSkins[i].GetComponent<Skin>().itemImage.gameObject);

                        SocketIOComponent.instance.wardrope.hat = Instantiate(SocketIOComponent.instance.skinsManager.hatSkins[i].GetComponent<Skin>().itemImage.gameObject,SocketIOComponent.instance.characterDrope.transform);
                        SkinsManager.hatNumber = id;
                        PlayerPrefs.SetString("hatNumber", id);

                        break;
                    }
                }
                // The button is tinted even when nothing matched, for example while the
                // SkinsManager lists are still empty. The old preview then stays.
                GetComponent<Image>().color = selectedColor;
          
                break;
            case "pants":
         
                // The pants, body and glasses cases repeat the hat steps, each with its own
                // parent, skin list, preview slot, static field and key.
                for (int i = 1; i < SocketIOComponent.instance.wardrope.pantParent.transform.childCount; i++)
                {
                    SocketIOComponent.instance.wardrope.pantParent.transform.GetChild(i).GetComponent<Image>().color = Color.white;
                }


                for (int i = 0; i < SocketIOComponent.instance.skinsManager.pantSkins.Count; i++)
                {
                    if (SocketIOComponent.instance.skinsManager.pantSkins[i].GetComponent<Skin>().skin.tag == id)
                    {

                        Destroy(SocketIOComponent.instance.wardrope.pant);

                        SocketIOComponent.instance.wardrope.pant = Instantiate(SocketIOComponent.instance.skinsManager.pantSkins[i].GetComponent<Skin>().itemImage.gameObject, SocketIOComponent.instance.characterDrope.transform);
                        SkinsManager.pantsNumber = id;

                        PlayerPrefs.SetString("pantsNumber", id);


                        break;
                    }
                }

                GetComponent<Image>().color = selectedColor;
                break;
            case "body":
      
                for (int i = 1; i < SocketIOComponent.instance.wardrope.bodyParent.transform.childCount; i++)
                {
                    SocketIOComponent.instance.wardrope.bodyParent.transform.GetChild(i).GetComponent<Image>().color = Color.white;
                }


                for (int i = 0; i < SocketIOComponent.instance.skinsManager.bodySkins.Count; i++)
                {
                    if (SocketIOComponent.instance.skinsManager.bodySkins[i].GetComponent<Skin>().skin.tag == id)
                    {

                        Destroy(SocketIOComponent.instance.wardrope.body);
                        SocketIOComponent.instance.wardrope.body = Instantiate(SocketIOComponent.instance.skinsManager.bodySkins[i].GetComponent<Skin>().itemImage.gameObject, SocketIOComponent.instance.characterDrope.transform);
                        SkinsManager.bodyWaerNumber = id;
                        PlayerPrefs.SetString("bodyWaerNumber", id);
                        break;
                    }
                }
                GetComponent<Image>().color = selectedColor;
                break;
            case "glasses":
               
                for (int i = 1; i < SocketIOComponent.instance.wardrope.glassParent.transform.childCount; i++)
                {
                    // Each child from index 1 on must also carry a ClosetItem, since its Image is
                    // reached through that component.
                    SocketIOComponent.instance.wardrope.glassParent.transform.GetChild(i).GetComponent<ClosetItem>().GetComponent<Image>().color = Color.white;
                }


                for (int i = 0; i < SocketIOComponent.instance.skinsManager.glassSkins.Count; i++)
                {
                    if (SocketIOComponent.instance.skinsManager.glassSkins[i].GetComponent<Skin>().skin.tag == id)
                    {

                        // The glasses preview is kept in the wardrobe's mask slot.
                        Destroy(SocketIOComponent.instance.wardrope.mask);

                        SocketIOComponent.instance.wardrope.mask = Instantiate(SocketIOComponent.instance.skinsManager.glassSkins[i].GetComponent<Skin>().itemImage.gameObject, SocketIOComponent.instance.characterDrope.transform);
                        SkinsManager.glassesNumber = id;
                        PlayerPrefs.SetString("glassesNumber", id);
                        break;
                    }
                }
                GetComponent<Image>().color = selectedColor;

                break;

        }
    }
}

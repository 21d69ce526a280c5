/*
 * Shows a clothing item's price tag and picks the currency icon from its currency type.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClothItem : MonoBehaviour
{
    public string id;
    public string price;
    public string currencyType;
    public string imageUrl;
    public Text priceTag;
    public RawImage itemImage;
    public Image currencyImage;

    private void Start()
    {
        // Only "diamond" and "coins" set an icon; any other value keeps the image's current
        // sprite.
        switch (currencyType)
        {
            case "diamond":
                {
                    currencyImage.sprite = SocketIOComponent.instance.diamond;
                    break;
                }
            case "coins":
                {
                    currencyImage.sprite = SocketIOComponent.instance.coins;
                    break;
                }
        }
        priceTag.text = price;
    }

}

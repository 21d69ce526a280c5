/*
 * Fills one shop entry's UI from its string fields and handles its buy buttons. In Start, regular
 * items write their name and price to text. Cloth items instead take a currency sprite from
 * SocketIOComponent and write the price to clothPrice. A positive discountedPrice that differs
 * from productPrice then shows the strike line, the badge, a percentage and the discounted price.
 * SetItem and PurchaseItem both compare the diamond balance shown in SocketIOComponent.diamondText
 * with productPrice. If the balance is lower, both open the diamond shop. Otherwise SetItem
 * registers this entry as itemToPurchase and opens a confirmation, while PurchaseItem starts the
 * shop request coroutine for productId.
 */
using UnityEngine;
using RTLTMPro;
using UnityEngine.UI;
using TMPro;

public class ProductInfo : MonoBehaviour
{
    public string productName;
    public string productPrice;
    public string type;
    public string discountedPrice;
    public string currencyType;
    public string productId;

    //this is main field
    public RTLTextMeshPro productNameInput;
    public Text productPriceInput;
    public Text productDiscountRate;
    public Text productDiscountPriceText;
    public Text clothPrice;
    public bool cloth;
    public Image currencyImage;

    [SerializeField]
    GameObject line;
    [SerializeField]
    GameObject badge;

    public RawImage image;
    void Start()
    {
        if (!cloth)
        {
            productNameInput.text = productName;
            productPriceInput.text = productPrice;
        }
        else
        {
            // A currencyType other than "diamond" or "coin" leaves currencyImage's sprite as it
            // was.
            switch (currencyType)
            {
                case "diamond":
                    currencyImage.sprite = SocketIOComponent.instance.diamond;
                    break;
                case "coin":
                    currencyImage.sprite = SocketIOComponent.instance.coins;
                    break;


            }
            clothPrice.text = productPrice;

        }
        // Both prices are parsed as integers here, so int.Parse throws a FormatException if either
        // string is empty or not a whole number.
        if (int.Parse(discountedPrice) > 0)
        {
            // A discounted price equal to the full price is treated as no discount, and none of
            // the discount UI is touched.
            if (int.Parse(discountedPrice) == int.Parse(productPrice))
                return;
            line.SetActive(true);
            badge.SetActive(true);
            // Example: price 200 and discounted 150 give (50 / 200) * 100 = 25, shown as "-25%";
            // 300 and 200 give a repeating decimal that prints with its fractional digits.
            float result = ((float.Parse(productPrice) - float.Parse(discountedPrice)) / float.Parse(productPrice)) * 100;
            productDiscountRate.gameObject.SetActive(true);
            productDiscountPriceText.gameObject.SetActive(true);

            productDiscountRate.text = "-" + result.ToString() + "%";

            productDiscountPriceText.text = discountedPrice;

        }
    }
    public void SetItem()
    {
        // The balance is read back from the displayed diamond text, so that text must hold a plain
        // integer.
        if (int.Parse(SocketIOComponent.instance.diamondText.text) < int.Parse(productPrice))
        {
            SocketIOComponent.instance.diamondShopPanel.SetActive(true);
            SocketIOComponent.instance.clothShopMainPanel.SetActive(false);
        }
        else
        {
            SocketIOComponent.instance.itemToPurchase = this;
            SocketIOComponent.instance.areYouSurePurchase.SetActive(true);
        }


    }
    public void PurchaseItem()
    {
        if (int.Parse(SocketIOComponent.instance.diamondText.text) < int.Parse(productPrice))
        {
            SocketIOComponent.instance.diamondShopPanel.SetActive(true);
            SocketIOComponent.instance.clothShopMainPanel.SetActive(false);
        }
        else
        {
            StartCoroutine(SocketIOComponent.instance.Shop_Request_Corutine(productId, this.gameObject));
        }
    }
}

/*
 * Fills a store card's price and title on start. When a lower price is set, it also shows the
 * strike line, the tag and the percentage off. PurchaseItem passes the sku and id to the store
 * client on the socket component.
 */
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;

public class DiamondCard : MonoBehaviour
{
    public string sku;
    public string title;
    public string id;

    public int price = 0;
    public int discount = 0;
    public Text priceText;
    public Text discountedPriceText;
    public Text discountRate;
    public RTLTextMeshPro titleText;
    [SerializeField]
    private GameObject line, discountTag;

    private void Start() {
        priceText.text = price.ToString();
        titleText.text = title;
        if(discount > 0) {
            // Equal values mean no reduction, so the strike line and tag stay hidden.
            if(discount == price) {
                return;
            }
            line.SetActive(true);
            discountTag.SetActive(true);
            Debug.Log(price);
            Debug.Log(discount);
            // discount holds the reduced price, not the amount off: price 100 and discount 80 give
            // 20, then 0.2, and the label -20%.
            float budgetDiff = price - discount;
            Debug.Log(budgetDiff);
            float diffRate = budgetDiff / price;
            Debug.Log(diffRate);
            float diffRateInPercent = diffRate * 100;
            Debug.Log(diffRateInPercent);
            discountRate.text = "-" + System.Math.Round(System.Convert.ToDecimal(diffRateInPercent),2).ToString() + "%";
            discountedPriceText.text = discount.ToString();
        }
    }
    public void PurchaseItem() {
        Debug.Log(sku);
        SocketIOComponent.instance.cafebazar.PurchaseProduct(sku, id);
    }
}

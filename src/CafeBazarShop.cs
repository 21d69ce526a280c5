/*
 * Sells diamond packs through the Bazaar Poolakey payment library and builds the diamond shop from
 * a server catalogue. Start creates the Payment client and connects it. It also starts a coroutine
 * that downloads the catalogue, splits it into Diamond records and spawns one DiamondCard per
 * record under the shop panel. PurchaseProduct and UnbanMe both run an in-app purchase. On success
 * each passes the purchase token to a different SocketIOComponent coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bazaar.Data;
using Bazaar.Poolakey;
using Bazaar.Poolakey.Data;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CafeBazarShop : MonoBehaviour
{


    Payment payment;
    public Text log1, log2, log3;

    public DiamondCard diamondCardSample;
    public GameObject diamondShopPanel;
    public List<Diamond> diamondCards;
    private void Start()
    {
        diamondCards = new List<Diamond>();

        PaymentConfiguration paymentConfiguration = new PaymentConfiguration(SecurityCheck.Disable());
        payment = new Payment(paymentConfiguration);
        ConnectToBazar();


        // The catalogue URL carries the socket's uniqueId and a fixed store name as query
        // parameters.
        StartCoroutine(GetData_Corutine_Products(GetInfo.serverAddress + "/store?uniqueId=" + SocketIOComponent.instance.uniqueId+"&store=bazar"));
    }
    private async void ConnectToBazar()
    {
        Result<bool> result = await payment.Connect();
        log1.text = result.message;
        if (result.status == Status.Success)
            Debug.Log(result);


    }

    /// <summary>
    /// productID is the SKU sent to Poolakey. id is handed to the server together with the purchase
    /// token, but only after a successful purchase.
    /// </summary>
    public async void PurchaseProduct(string productID,string id)
    {
        Result<PurchaseInfo> result = await payment.Purchase(productID, SKUDetails.Type.inApp);

        Debug.Log(result.message + ", " + result.stackTrace);

        log1.text = result.message;
        log2.text = result.stackTrace;
        // On failure only the three log texts change, and no server request is made.
        if (result.status == Status.Success)
        {
            PurchaseInfo purchaseInfo = result.data;
            StartCoroutine(SocketIOComponent.instance.Buy_Request_Corutine(id, purchaseInfo.purchaseToken));
            log3.text = purchaseInfo.purchaseToken;
        }
    }
    public async void UnbanMe(string productID, string id)
    {
        Result<PurchaseInfo> result = await payment.Purchase(productID, SKUDetails.Type.inApp);


        Debug.Log(result.message + ", " + result.stackTrace);


        log1.text = result.message;
        log2.text = result.stackTrace;
            if (result.status == Status.Success)
        {
            PurchaseInfo purchaseInfo = result.data;
            StartCoroutine(SocketIOComponent.instance.UnbanRequest(id, purchaseInfo.purchaseToken));
            log3.text = purchaseInfo.purchaseToken;
        }


    }
    private void OnApplicationQuit()
    {
        payment.Disconnect();
    }
    IEnumerator GetData_Corutine_Products(string uri)
    {
        using (UnityWebRequest request = UnityWebRequest.Get(uri))
        {
            // Request and wait for the desired page.
            yield return request.SendWebRequest();


            if (!request.isNetworkError && !request.isHttpError)
            {
                string Temp = request.downloadHandler.text;
                // Splits the JSON array by hand. Example: "[{a},{b}]" finds "},{" at 3,
                // Substring(1,3) gives "{a}", and Remove(1,4) leaves "[{b}]". The next pass finds
                // "}]" at 3, gives "{b}" and leaves "[", which ends the loop.
                int currentPosition = Temp.IndexOf("},{");
                int TillPosition = 1;

                // The last or only object ends with "}]" instead of "},{". An empty "[]" matches
                // neither, so no cards are made.
                if (currentPosition == -1)
                    currentPosition = Temp.IndexOf("}]");

                while (currentPosition != -1)
                {
                    diamondCards.Add(JsonUtility.FromJson<Diamond>(Temp.Substring(TillPosition, currentPosition)));
                    // Removing the parsed object and the comma after it keeps the next object
                    // starting at index 1, which is why TillPosition never changes.
                    Temp = Temp.Remove(TillPosition, currentPosition + 1);
                    currentPosition = Temp.IndexOf("},{");
                    if (currentPosition == -1)
                        currentPosition = Temp.IndexOf("}]");
                }
                for (int i = 0; i < diamondCards.Count; i++)
                {
                    // Each card is a copy of the sample card, parented to the shop panel, with the
                    // record's fields copied onto its DiamondCard.
                    GameObject go = Instantiate(diamondCardSample.gameObject, diamondShopPanel.transform);
                    go.GetComponent<DiamondCard>().discount = diamondCards[i].discount;
                    go.GetComponent<DiamondCard>().id = diamondCards[i].id;
                    go.GetComponent<DiamondCard>().title = diamondCards[i].title;
                    go.GetComponent<DiamondCard>().price = diamondCards[i].price;
                    go.GetComponent<DiamondCard>().sku = diamondCards[i].sku;

                }


                yield return request.downloadHandler.text;
            }
        }
    }

}

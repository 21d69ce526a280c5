/*
 * OpenStore hides the main menu, shows the shop panel and asks SocketIOComponent for shop data.
 */
using UnityEngine;
using RTLTMPro;
using TMPro;
using Fa = System.Collections.Fa;

public class NotificationStore : MonoBehaviour
{
    public void OpenStore()
    {
        SocketIOComponent.instance.mainMenu.SetActive(false);
        SocketIOComponent.instance.mainShopPanel.SetActive(true);
        SocketIOComponent.instance.getShopData();
    }
}

/*
 * Runs the in-game chat panel. It emits the local player's messages over the socket and shows sent
 * and received messages as panels in a scrolling list. If a message arrives while the panel is
 * hidden, it lights notification icons. While the panel is open the player's vision radius is
 * zero; closing it sets a fixed radius and redraws. For dead players, opening the panel also hides
 * the input and swaps the vision overlays.
 */
using System;
using System.Collections.Generic;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Fa = System.Collections.Fa;

public class Chat : MonoBehaviour
{
    public GameObject message;
    public GameObject chatPanel;
    public RTLTMPro.RTLTextMeshPro chatInput;
    public List<GameObject> inbox = new List<GameObject>();
    public TMP_InputField inputBox;
    public GameObject sendButton;
    public GameObject notifIcon;
    public GameObject notifIconSession;

    int hasNumber;
    void OnEnable()
    {

        // A vertical normalized position of 0 scrolls to the bottom, where the newest message
        // sits.
        chatPanel.transform.parent.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 0;
        if (Manager.Instance.mainPlayerInfo.myData.isDead)
        {
            chatInput.gameObject.SetActive(false);
            inputBox.gameObject.SetActive(false);
            Manager.Instance.visionAll.SetActive(false);
            Manager.Instance.shadowMap.SetActive(true);
            sendButton.SetActive(false);
        }
        Manager.Instance.mainPlayerInfo.playerVision.GetComponent<FieldOfView2>().viewRadius = 0;
        Manager.Instance.mainPlayerInfo.playerVision.GetComponent<FieldOfView2>().drawFieldOfView();

    } 
   
    void OnDisable()
    {

        // Dead players get the full-vision overlay back only when the panel closes, undoing the
        // swap made in OnEnable.
        if (Manager.Instance.mainPlayerInfo.myData.isDead)
        {
           
            Manager.Instance.visionAll.SetActive(true);
            Manager.Instance.shadowMap.SetActive(false);

        }
 
        Manager.Instance.uiInstance.reportIndicator.SetActive(false);
        Manager.Instance.mainPlayerInfo.playerVision.GetComponent<FieldOfView2>().viewRadius = 17.96f;
        Manager.Instance.mainPlayerInfo.playerVision.GetComponent<FieldOfView2>().drawFieldOfView();

    }
 
    
    public void SendMessage()
    {
        
            // Empty input is ignored, so no blank message is sent or shown.
            if (inputBox.text.Length < 1)
                return;
      
			myChat CurrentMessage = new myChat();

            CurrentMessage.content = inputBox.text;
            PlayerMovement temp = Manager.Instance.mainPlayerInfo;
            CurrentMessage.senderId = temp.myData.id;

            // The message is emitted and also shown locally at once, without waiting for the
            // server to echo it back.
            SocketIOComponent.instance.socket.Emit("chat", JsonUtility.ToJson(CurrentMessage));
            GameObject panel = Instantiate(message, chatPanel.transform);
            Messages msgProperty = panel.GetComponent<Messages>();
           
                
                msgProperty.content.text = inputBox.text;
            
            msgProperty.playerName.text = ":" + Fa.faConvert(temp.myData.playerName);

            msgProperty.picture.color = temp.myData.color;
            msgProperty.backpic.color = msgProperty.picture.color;
            msgProperty.playerId = temp.myData.id;
            inbox.Add(panel);
            chatInput.text = string.Empty;
            inputBox.text ="";
            // Each new panel adds 99 to the content height while the list has fewer than 25
            // entries. Example: the add that makes 24 still grows the content. The next add makes
            // 25, skips the growth, and the check below destroys the oldest, leaving 24.
            if (inbox.Count < 25)
            {
                chatPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(chatPanel.GetComponent<RectTransform>().sizeDelta.x,
                    chatPanel.GetComponent<RectTransform>().sizeDelta.y + 99);
            }

            // Auto-scrolling starts only from the sixth message on.
            if (inbox.Count > 5)
            {
				
				chatPanel.transform.parent.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 0;
			}
            if (inbox.Count >= 25)
            {
                Destroy(inbox[0]);
                inbox.Remove(inbox[0]);
            }

    }

    /// <summary>
    /// Strips a trailing digit. Only the last character is checked, so digits typed one at a time
    /// are removed, while digits earlier in the text stay.
    /// </summary>
    public void NoNumberInChat(TMP_InputField input)
    {
        if (input.text.Length < 1)
            return;
        if (Char.IsDigit(input.text[(input.text.Length-1)]))
            input.text = input.text.Remove(input.text.Length-1);
    }
	

    public void RecieveMessage(string content, string name, Color playerColor, string id)
    {
        // activeSelf is false while the panel is closed, so both icons flag the unread message.
        if (!gameObject.activeSelf)
        {
            notifIconSession.SetActive(true);

            notifIcon.SetActive(true);
        }
        GameObject panel = Instantiate(message, chatPanel.transform);
        Messages msgProperty = panel.GetComponent<Messages>();
            msgProperty.content.text = content;
		
		msgProperty.playerName.text = ":" + Fa.faConvert(name);

        msgProperty.picture.color = playerColor;
        msgProperty.backpic.color = playerColor;
        msgProperty.playerId = id;
		inbox.Add(panel);
        if (inbox.Count < 25)
        {
            chatPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(chatPanel.GetComponent<RectTransform>().sizeDelta.x,
                chatPanel.GetComponent<RectTransform>().sizeDelta.y + 99);
        }
        // Scrolling is skipped while the panel is hidden, because OnEnable scrolls to the bottom
        // when it opens.
        if (inbox.Count > 5 && gameObject.activeSelf)
            
        {
            chatPanel.transform.parent.GetComponentInParent<ScrollRect>().verticalNormalizedPosition = 0;
        }
        if (inbox.Count >= 25)
        {
            Destroy(inbox[0]);
            inbox.Remove(inbox[0]);
        }

    }
}

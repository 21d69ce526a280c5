/*
 * A chat message row that can be reported. AreYouSure opens the confirmation and stores this row
 * as Manager.Instance.message. Report posts the sender id and text through PostData_Chat, hides
 * the confirmation and shows the indicator for one second, leaving the button non-interactable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using TMPro;

public class Messages : MonoBehaviour
{
    public string playerId;
    public RTLTextMeshPro content;
    public Text playerName;
    public Image picture;
    public Image backpic;
    public Button button;

    IEnumerator activeIndicator()
    {
        button.GetComponent<Button>().interactable = false;
        Manager.Instance.uiInstance.reportIndicator.SetActive(true);
        yield return new WaitForSeconds(1);
        Manager.Instance.uiInstance.reportIndicator.SetActive(false);
    }

    public void AreYouSure()
    {
        Manager.Instance.uiInstance.verifyReport.SetActive(true);
        Manager.Instance.message = this;
    }

    public void Report()
    {
        StartCoroutine(SocketIOComponent.instance.PostData_Chat(playerId, content.text));
        StartCoroutine(activeIndicator());
        Manager.Instance.uiInstance.verifyReport.SetActive(false);
    }
}

/*
 * Fills the end-of-round screen with the winning side. ActiveCharacters counts impostors among
 * Manager's players and enables slots for the winners, then copies each winner's colour and name
 * into those slots in player order. A crew win uses a layout row chosen by crew size; an impostor
 * win uses the first slots. Enabling the screen hides the task-completed indicator.
 */
using RTLTMPro;
using System;
using UnityEngine;
using UnityEngine.UI;

public class WinLose : MonoBehaviour
{
    /// <summary>
    /// Each row lists indices into characters; row n is used when there are n+1 non-impostors.
    /// </summary>
    [SerializeField] public charactertoDisplay[] charactersToDisplay;
    [Serializable]
    public class charactertoDisplay
    {
        [SerializeField] public int[] index;
    }
    public GameObject[] characters;

    public bool imposterWin;

    public void OnEnable()
    {
        Manager.Instance.uiInstance.taskCompletedindicator.SetActive(false);
               
    }
    public void ActiveCharacters()
    {
        int indexToDisplay = Manager.Instance.players.Count - 1;
        int countofImpostor = 0;
        foreach (var item in Manager.Instance.players)
        {
            if (item.GetComponent<PlayerMovement>().myData.isImposter)
            {
                countofImpostor++;
            }
        }
        // Players minus one minus impostors: 6 players with 2 impostors gives row 3, a four-slot
        // layout for four crew.
        indexToDisplay = indexToDisplay - countofImpostor;

        if (!imposterWin)
        {
            for (int i = 0; i < charactersToDisplay[indexToDisplay].index.Length; i++)
            {
                characters[charactersToDisplay[indexToDisplay].index[i]].SetActive(true);
            }

        }
        else
        {
            // An impostor win ignores the layout rows and enables the first nofoziCount slots.
            for (int i = 0; i < SocketIOComponent.instance.game.nofoziCount; i++)
            {
                characters[i].SetActive(true);
            }
        }

        int count = 0;
        for (int i = 0; i < Manager.Instance.players.Count; i++)
        {
            if(imposterWin)
            {
                if (Manager.Instance.players[i].GetComponent<PlayerMovement>().myData.isImposter)
                {
                    // With nofoziCount at most 1, count stays 0, so every impostor writes slot 0
                    // and the last one in list order remains.
                    if (SocketIOComponent.instance.game.nofoziCount <= 1)
                    {
                        characters[count].GetComponent<Image>().color = Manager.Instance.players[i].GetComponent<PlayerMovement>().myData.color;
                        // Child 0 of each slot must hold an RTLTextMeshPro for the name.
                        characters[count].transform.GetChild(0).GetComponent<RTLTextMeshPro>().text = Manager.Instance.players[i].GetComponent<PlayerMovement>().myData.playerName;
                    }
                    else
                    {
                        characters[count].GetComponent<Image>().color = Manager.Instance.players[i].GetComponent<PlayerMovement>().myData.color;
                        characters[count].transform.GetChild(0).GetComponent<RTLTextMeshPro>().text = Manager.Instance.players[i].GetComponent<PlayerMovement>().myData.playerName;
                        count++;
                    }
                }
            }
            else
            {
                if (!Manager.Instance.players[i].GetComponent<PlayerMovement>().myData.isImposter)
                {
                    // The count-th crew member fills slot index[count] of the chosen row, so that
                    // row needs one entry per crew member.
                    characters[charactersToDisplay[indexToDisplay].index[count]].GetComponent<Image>().color = Manager.Instance.players[i].GetComponent<PlayerMovement>().myData.color;
                    characters[charactersToDisplay[indexToDisplay].index[count]].transform.GetChild(0).GetComponent<RTLTextMeshPro>().text = Manager.Instance.players[i].GetComponent<PlayerMovement>().myData.playerName;
                    count++;
                }
            }
            
        }
    }
}

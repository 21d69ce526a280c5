/*
 * One meeting card per player. Meeting assigns player, name and colors right after instantiating
 * it, so Start, which runs later, can grey out a dead player's card. votes holds voter ids that
 * CountVotes tallies into voteCounter. selectPlayer marks the card for verifyPlayer to find.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using TMPro;
using Fa = System.Collections.Fa;
using UnityEngine.EventSystems;

public class PlayerCard : MonoBehaviour
{
    [HideInInspector]
    public PlayerMovement player;
    public GameObject parent;
    public int voteCounter;
    public Button voteBtn;
    public Text playerName;
    public Image characterIcon;
    public Image background;
    public Image charBG;
    public GameObject selectedbtn;
    public Text voteCountertxt;
    public bool playerSelected;
    public List<string> votes;
    public GameObject playerVotedSection;
    public GameObject darkenground;
    public GameObject iReported;

    void Start()
    {
        if (player.GetComponent<PlayerMovement>().myData.isDead)
        {
            playerName.color = Color.black;
            background.color = Color.white;
            voteBtn.gameObject.SetActive(false);
            darkenground.SetActive(true);
        }
    }

    public void selectPlayer()
    {
        playerSelected = true;
        selectedbtn.SetActive(true);
    }
}

/*
 * Runs one meeting round on screen. When enabled, it pauses task guidance and builds a PlayerCard
 * for each player. Update then counts down a discussion phase and a voting phase, both timed from
 * the game settings. During voting, card buttons call selectPlayer; verifyPlayer then sends the
 * local vote over the socket, or rejectChoice reopens the choice. When the vote timer runs out,
 * CountVotes reveals each card's votes and CheckVote picks a single top-voted player to eject. The
 * round ends with a sessionEnd emit and a switch back to gameplay, and OnDisable restores the
 * gameplay UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fa = System.Collections.Fa;
using static System.Math;
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using RTLTMPro;
using TMPro;
using UnityEngine.Tilemaps;
using JetBrains.Annotations;

public class Meeting : MonoBehaviour
{
    public PlayerCard playerPanel;
    public GameObject Rejectbutton;
    public GameObject verifyButton;
    public GameObject panel;
    public List<PlayerCard> playerPanels;
    [SerializeField]
    private GameObject votedicon;
    [SerializeField]
    private GameObject playerVoteSection;

    /// <summary>
    /// Seconds left in the discussion and voting phases; OnEnable loads them from the game settings
    /// and Update reduces them each frame.
    /// </summary>
    float discuss;
    float vote;
    /// <summary>
    /// Phase flags for Update. The discussion flag hands over to the vote flag when its timer ends,
    /// and the vote flag is cleared just before CountVotes starts, so counting runs once per
    /// meeting.
    /// </summary>
    bool generateDiscuss;
    bool generateVote;

    /// <summary>
    /// Top-voted player chosen by CheckVote; CountVotes reads it only when CheckVote reports a
    /// single leader.
    /// </summary>
    PlayerMovement selectedPlayer;

    [SerializeField]
    GameObject Chatbutton;
    [SerializeField]
    GameObject characterImage;
    [SerializeField]
    RTLTextMeshPro characterName;
    [CanBeNull]
    [SerializeField]
    GameObject whoTokick;

    /// <summary>
    /// Each enable starts a fresh meeting: the task arrow is hidden and marked in task, Inmeeting
    /// is set, the timers are reloaded and a new card list is built.
    /// </summary>
    private void OnEnable()
    {
        Manager.Instance.mainPlayerInfo.ResetJoyStick();
        Manager.Instance.uiInstance.taskCompletedindicator.SetActive(false);
        Manager.Instance.mainPlayerInfo.arrowTotask.GetComponent<Pointer>().inTask = true;
        Manager.Instance.mainPlayerInfo.arrowTotask.GetComponentInChildren<SpriteRenderer>().enabled = false;
        Manager.Instance.Inmeeting = true;
        generateDiscuss = true;
        discuss = SocketIOComponent.instance.game.DiscussionTimer;
        vote = SocketIOComponent.instance.game.voteTimer;

        playerPanels = new List<PlayerCard>();
        
        // One card per player, in the order of Manager.Instance.players. World name plates are
        // hidden here and shown again when voting ends.
        for (int i = 0; i < Manager.Instance.players.Count; i++)
        {
            Manager.Instance.players[i].GetComponent<PlayerMovement>().namePlate.SetActive(false);
            PlayerCard clone = Instantiate(playerPanel, panel.transform);
            PlayerCard pv = clone.GetComponent<PlayerCard>();
            // Vote buttons stay hidden during discussion; Update turns them on for living players
            // when the discussion timer runs out.
            pv.voteBtn.gameObject.SetActive(false);
            var playerRef = Manager.Instance.players[i];

            // Fellow imposters get a red name only when the local player is also an imposter.
            if (Manager.Instance.mainPlayer.myData.isImposter && playerRef.myData.isImposter)
            {
                pv.playerName.color = Color.red;
            }
            pv.parent = this.gameObject;
            pv.player = playerRef;
            var name = playerRef.GetComponent<PlayerMovement>().myData.playerName;
            // The first character decides the text: if Fa.isFarsi accepts it, the name goes
            // through Fa.faConvert; otherwise the raw name is shown.
            if (Fa.isFarsi(name[0]))
            {
                pv.playerName.text = Fa.faConvert(name);
            }
            else
            {
                pv.playerName.text = name;
            }
            pv.characterIcon.color = pv.player.myData.color;
            pv.background.color = pv.characterIcon.color;
            pv.charBG.color = pv.characterIcon.color;
            playerPanels.Add(clone);
        }
    }
    /// <summary>
    /// Restores gameplay state: the meeting cooldown starts from the game setting, non-imposters
    /// get the task arrow back, and the oxygen alarm and its sound resume if o2start is still set.
    /// </summary>
    private void OnDisable()
    {
        Manager.Instance.uiInstance.verifyReport.SetActive(false);
        Manager.Instance.uiInstance.meetCooldown.gameObject.SetActive(true);
        Manager.Instance.uiInstance.meetCooldown.SetColDown(SocketIOComponent.instance.game.meetCooldown);
        if (!Manager.Instance.mainPlayerInfo.myData.isImposter)
        {
            Manager.Instance.mainPlayerInfo.arrowTotask.GetComponentInChildren<SpriteRenderer>().enabled = true;
            Manager.Instance.mainPlayerInfo.arrowTotask.GetComponent<Pointer>().inTask = false;
        }
        Manager.Instance.Inmeeting = false;

        Manager.Instance.uiInstance.chatButton.SetActive(false);
        if(Manager.Instance.o2start)
        {
            Manager.Instance.o2Alert.SetActive(true);
            Manager.Instance.GetComponent<AudioSource>().clip = Manager.Instance.o2AlertSound;
            Manager.Instance.GetComponent<AudioSource>().Play();
        }
        GameObject[] buddies = GameObject.FindGameObjectsWithTag("Buddy");
        if (buddies != null)
        {
            foreach (var item in buddies)
            {
                Destroy(item);
            }
        }
    }

    void Update()
    {
        // Discussion phase: the counter shows the seconds left with two digits, so 12.7 is shown
        // as 13.
        if (generateDiscuss)
        {
            Manager.Instance.uiInstance.waitType.text = "!ﺪﯿﻨﻛ  ﺚﺤﺑ ";
            discuss -= Time.deltaTime;
            Manager.Instance.uiInstance.Counter.text = discuss.ToString("00");
            if (discuss <= 0)
            {
                generateDiscuss = false;
                generateVote = true;
                // A dead local player returns here, so no vote buttons appear for them. The vote
                // phase still begins on the next frame, because the flags are already switched.
                if (Manager.Instance.mainPlayerInfo.myData.isDead)
                {
                    return;
                }
                for (int i = 0; i < playerPanels.Count; i++)
                {
                    if (!playerPanels[i].player.myData.isDead)
                    {
                        playerPanels[i].voteBtn.gameObject.SetActive(true);
                    }
                }
            }
        }

        // Voting phase: the chat button and panel are hidden on every frame, so any reopening is
        // undone on the next one.
        if (generateVote)
        {
            Chatbutton.SetActive(false);
            Manager.Instance.uiInstance.chatPanel.SetActive(false);
            
            Manager.Instance.uiInstance.waitType.text = "!ﺪﯿﻫﺪﺑ ىﺍﺭ";
            vote -= Time.deltaTime;
            Manager.Instance.uiInstance.Counter.text = vote.ToString("00");
            // On timeout, voting controls are removed and name plates return. The flag is cleared
            // before the coroutine starts, so it is started only once.
            if (vote <= 0)
            {
                verifyButton.SetActive(false);
                Rejectbutton.SetActive(false);

                for (int i = 0; i < playerPanels.Count; i++)
                {
                    playerPanels[i].voteBtn.gameObject.SetActive(false);
                }
                for (int i = 0; i < Manager.Instance.players.Count; i++)
                {
                    Manager.Instance.players[i].namePlate.SetActive(true);
                }
                generateVote = false;
                StartCoroutine(CountVotes());
            }
        }
    }


    /// <summary>
    /// Reveals results with pauses: 0.5 s, then one second per vote cast, then 4.2 s before the
    /// cards go. With three votes in total, the cards are destroyed 7.7 s after voting ends, and an
    /// ejection adds 3 s more.
    /// </summary>
    IEnumerator CountVotes()
    {
        for (int i = 0; i < playerPanels.Count; i++)
        {
            if (!playerPanels[i].player.myData.isDead)
            {
                playerPanels[i].selectedbtn.SetActive(false);
                playerPanels[i].voteCountertxt.gameObject.SetActive(true);
            }
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < playerPanels.Count; i++)
        {
            // Each id in a card's votes adds one to voteCounter and one icon. The icon is tinted
            // with the color of the player whose myData.id matches; an id with no match keeps the
            // prefab color.
            for (int ii = 0; ii < playerPanels[i].votes.Count; ii++)
            {
                GameObject pIcon = Instantiate(votedicon, playerPanels[i].playerVotedSection.transform);
                var pv = playerPanels[i];
                pv.voteCounter += 1;
                pv.voteCountertxt.text = pv.voteCounter.ToString();

                for (int j = 0; j < Manager.Instance.players.Count; j++)
                {
                    if (playerPanels[i].votes[ii] == Manager.Instance.players[j].myData.id)
                    {
                        pIcon.GetComponent<Image>().color = Manager.Instance.players[j].myData.color;
                    }
                }
                yield return new WaitForSeconds(1);
            }
        }

        yield return new WaitForSeconds(4);
        yield return new WaitForSeconds(0.2f);

        // Unity's Destroy takes effect after the current frame, so the checkFace loop and
        // CheckVote below can still read these cards and their voteCounter values.
        for (int i = 0; i < playerPanels.Count; i++)
        {
            Destroy(playerPanels[i].gameObject);
        }
        for (int i = 0; i < playerPanels.Count; i++)
        {
            playerPanels[i].player.checkFace();
        }
        
        // Only a single leader is ejected; a tie or an all-zero count goes straight to ending the
        // session.
        if (CheckVote())
        {
            whoTokick.SetActive(true);
            characterImage.GetComponent<Image>().color = selectedPlayer.myData.color;
            characterName.color = selectedPlayer.myData.color;
            characterName.text = selectedPlayer.myData.playerName;
            yield return new WaitForSeconds(2.5f);
            var mData = selectedPlayer.myData;
            // Only an ejected player flagged isPlayer sends killByVote, lowers the alive count and
            // gets diedByVote; every ejected player is marked dead locally.
            if (mData.isPlayer)
            {
                var json = JsonUtility.ToJson(mData);
                SocketIOComponent.instance.socket.Emit("killByVote", json);
                Manager.Instance.alivePlayers--;
            }
            if (selectedPlayer.myData.isPlayer)
            {
                selectedPlayer.diedByVote = true;
            }
            selectedPlayer.myData.isDead = true;
            yield return new WaitForSeconds(0.5f);
        }

        // sessionEnd is emitted in both outcomes, then the meeting panel gives way to the gameplay
        // panel.
        SocketIOComponent.instance.socket.Emit("sessionEnd");

        whoTokick.SetActive(false);
        Chatbutton.SetActive(true);

        Manager.Instance.uiInstance.meetingPanel.SetActive(false);
        Manager.Instance.uiInstance.gameplayPanel.SetActive(true);
    }

    /// <summary>
    /// Tracks the highest voteCounter and counts later cards equal to the running maximum,
    /// resetting that count when a new maximum appears. Counts 0,3,1 give index 1 and true; 2,1,2
    /// give a tie and false; 0,0,0 match the starting zero three times and give false.
    /// selectedPlayer is set in every case but is only used on true.
    /// </summary>
    bool CheckVote()
    {
        int[] votes = new int[playerPanels.Count];

        for (int i = 0; i < votes.Length; i++)
        {
            votes[i] = playerPanels[i].voteCounter;
        }

        int m = 0;
        int c = 0;
        int index = 0;
        for (int i = 0; i < votes.Length; i++)
        {

            if (votes[i] == m)
                c++;

            if (votes[i] > m)
            {
                m = votes[i];
                index = i;
                c = 0;
            }
        }
        selectedPlayer = playerPanels[index].player;
        if (c > 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Confirms the pending choice. The first selected card's player id is written to the local
    /// player's vote, and the whole myData is sent as JSON on the vote event; with no selected
    /// card, only the buttons are hidden.
    /// </summary>
    public void verifyPlayer()
    {
        Manager.Instance.MeetingPanel.GetComponent<Meeting>().verifyButton.SetActive(false);
        Manager.Instance.MeetingPanel.GetComponent<Meeting>().Rejectbutton.SetActive(false);
        Rejectbutton.SetActive(false);
        for (int i = 0; i < playerPanels.Count; i++)
        {
            if (playerPanels[i].GetComponent<PlayerCard>().playerSelected)
            {
                Manager.Instance.MeetingPanel.GetComponent<Meeting>().playerPanels[i].GetComponent<PlayerCard>().selectedbtn.gameObject.SetActive(false);
                Manager.Instance.mainPlayerInfo.myData.vote = playerPanels[i].GetComponent<PlayerCard>().player.GetComponent<PlayerMovement>().myData.id;
                Manager.Instance.mainPlayerInfo.myData.vote = playerPanels[i].GetComponent<PlayerCard>().player.GetComponent<PlayerMovement>().myData.id;
                Debug.Log(Manager.Instance.mainPlayerInfo.myData.vote);
                var json = JsonUtility.ToJson(Manager.Instance.mainPlayerInfo.myData);
                SocketIOComponent.instance.socket.Emit("vote", json);
                break;
            }
        }

    }

    /// <summary>
    /// Cancels the pending choice: living cards get their vote buttons back, and every card's
    /// selection flag, marker and voteCounter are reset.
    /// </summary>
    public void rejectChoice()
    {
        Manager.Instance.MeetingPanel.GetComponent<Meeting>().verifyButton.SetActive(false);
        Manager.Instance.MeetingPanel.GetComponent<Meeting>().Rejectbutton.SetActive(false);
        for (int i = 0; i < playerPanels.Count; i++)
        {
            var pv = playerPanels[i].GetComponent<PlayerCard>();
            if (!playerPanels[i].GetComponent<PlayerCard>().player.GetComponent<PlayerMovement>().myData.isDead)
            {
                pv.voteBtn.gameObject.SetActive(true);
            }
            pv.playerSelected = false;
            pv.selectedbtn.SetActive(false);
            pv.voteCounter = 0;
        }
    }

    /// <summary>
    /// Acts on the Meeting attached to Manager.Instance.MeetingPanel: it shows the confirm and
    /// reject buttons and hides every card's vote button, so one choice stays pending until
    /// verifyPlayer or rejectChoice.
    /// </summary>
    public void selectPlayer()
    {
        Manager.Instance.MeetingPanel.GetComponent<Meeting>().verifyButton.SetActive(true);
        Manager.Instance.MeetingPanel.GetComponent<Meeting>().Rejectbutton.SetActive(true);
        for (int i = 0; i < Manager.Instance.MeetingPanel.GetComponent<Meeting>().playerPanels.Count; i++)
        {
            Manager.Instance.MeetingPanel.GetComponent<Meeting>().playerPanels[i].GetComponent<PlayerCard>().voteBtn.gameObject.SetActive(false);
        }
    }
}

/*
 * Holds one room entry's id and UI objects. JoinGame saves the id under roomId in PlayerPrefs,
 * which makes Manager's Start join that room instead of hosting.
 */
using UnityEngine;

public class gameRoom : MonoBehaviour
{
    public string gameID;
    public string id;
    public GameObject roomCapacity;
    public GameObject joinedCount;
    public GameObject playerName;
    public GameObject imposterCounter;
    public GameObject number;
    public GameObject joinGameButton;
    public GameObject gameisFull;
    public GameObject gamehasStarted;

    public void JoinGame()
    {
        PlayerPrefs.SetString("roomId", id);
        SocketIOComponent.instance.menuInfo.JoinGame();
    }
}

using UnityEngine;
using UnityEngine.UI;

public class roomConfig
{
    public string playerName;
    
    public string security;
    public int capacity;
    public int imposterNo;
}

[System.Serializable]
public class gameConfig
{
   
    public int joined;
    public int playerCount;
    public int nofoziCount;
    public int killCooldown;
    public int meetCooldown;
    public int sabotageCooldown;
    public int startSabotageCooldown;
    public int startMeetCooldown;
    public int startKillCooldown;
    public int voteTimer;
    public int DiscussionTimer;
    public int doorsCooldown;
    public int o2Timer;
}

/*
 * Serializable records exchanged as JSON: a player's state in a room, and a shop product.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
   
    public float x;
    public float y;
    public Color color;
    public bool isPlayer;
    public string id;
    public string playerName;
    public int task;
    public bool isImposter;
    public bool admin;
    
    public bool isDead;
    public string vote;
    public int voteNo;
    public string roomId;
    public string hat;
    public string glasses;
    public string shirt;
    public string pants;
    /// <summary>
    /// Position defaults to 0,0 and isPlayer to true, with isImposter false. Color defaults to
    /// default(Color), which is all zeros including alpha.
    /// </summary>
    public PlayerData(string Id,string PlayerName,bool Admin,string Vote,int VoteNo,string RoomId,
        int task,string Hat,string Glasses, string Shirt, string Pants,float X = 0, float Y = 0, Color Color = default(Color), bool IsPlayer = true,bool IsImposter = false )
    {
        isPlayer = IsPlayer;
        x = X;
        y = Y;
        color = Color;
        id = Id;
        playerName = PlayerName;
        isImposter = IsImposter;
        admin = Admin;
        vote = Vote;
        voteNo = VoteNo;
        roomId = RoomId;
        hat = Hat;
        glasses = Glasses;
        shirt = Shirt;
        pants = Pants;
    }

}

/// <summary>
/// Every product field is a string, price and discount included, so callers must parse them before
/// doing arithmetic.
/// </summary>
[System.Serializable]
public class Products
{
    public string id;
    public string name;
    public string image;
    public string price;
    public string discount;
    public string type;
    public string currency;
}

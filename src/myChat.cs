/*
 * Chat payload that Chat.SendMessage serializes with JsonUtility and emits on "chat"; the field
 * names become the JSON keys.
 */
using UnityEngine;

public class myChat
{
    public string senderId;

    public string content;
}

/*
 * JsonHelper lets JsonUtility, which cannot take a bare top-level array, read and write arrays by
 * wrapping them in an object; RoomInfo holds a room's capacity, counts and timers.
 */
using UnityEngine;

public static class JsonHelper
{
    /// <summary>
    /// The JSON must be an object with an "Items" key, such as {"Items":[...]}, and the array is
    /// read from that key.
    /// </summary>
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    /// <summary>
    /// The wrapper must be Serializable so JsonUtility reads and writes its Items field.
    /// </summary>
    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}

public class RoomInfo
{
    public string name;
    public int imposterNo;
    public int capacity;
    public string id;
    public int joined;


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

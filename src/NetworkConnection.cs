/*
 * Keeps a static reference to the most recently awakened NetworkConnection in instance.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Tilemaps;

public class NetworkConnection : MonoBehaviour
{
    public static NetworkConnection instance;

    public GameObject Player;
    float Timer;
    string json;
    public bool firstTime;

    void Awake()
    {
        instance = this;
    }
}

/*
 * Loads the wardrobe skin prefabs from Addressables into four lists, one per clothing type. Static
 * fields hold the equipped ids, which ClosetItem.EquipItem sets. Two plain configuration records
 * for rooms and games sit alongside.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using static UnityEngine.AddressableAssets.Addressables;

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

public class SkinsManager : MonoBehaviour
{
    public AssetLabelReference hatLabel;
    public AssetLabelReference pantLabel;
    public AssetLabelReference bodyLabel;
    public AssetLabelReference glassLabel;

    public List<GameObject> hatSkins;
    public List<GameObject> pantSkins;
    public List<GameObject> bodySkins;
    public List<GameObject> glassSkins;


    /// <summary>
    /// Despite its name it loads all four types. The lists are replaced first, then each label
    /// loads asynchronously and every prefab is added as it arrives, so the lists keep filling
    /// after LoadHat returns.
    /// </summary>
    public void LoadHat()
    {
        bodySkins = new List<GameObject>();
        glassSkins = new List<GameObject>();
        pantSkins = new List<GameObject>();
        hatSkins = new List<GameObject>();
        // The callbacks read the list fields when they run, so callbacks from an earlier LoadHat
        // call add into the lists made by a later call.
        Addressables.LoadAssetsAsync<GameObject>(hatLabel, (GameObject) =>
        {
            hatSkins.Add(GameObject);

        });
        Addressables.LoadAssetsAsync<GameObject>(pantLabel, (GameObject) =>
        {
            pantSkins.Add(GameObject);

        });
        Addressables.LoadAssetsAsync<GameObject>(bodyLabel, (GameObject) =>
        {
            bodySkins.Add(GameObject);

        });
        Addressables.LoadAssetsAsync<GameObject>(glassLabel, (GameObject) =>
        {
            glassSkins.Add(GameObject);

        });
    }

    /// <summary>
    /// Static, so these ids are shared by all instances; PlayerPrefs keeps the saved copy.
    /// </summary>
    public static string hatNumber;
    public static string bodyWaerNumber;
    public static string pantsNumber;
    public static string glassesNumber;

}

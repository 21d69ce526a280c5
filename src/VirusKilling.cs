/*
 * Runs the virus-tapping game: after a random wait it spawns one or two viruses at distinct spawn
 * points, each pushed by its point's force divided by 16, while each tapped Virus raises score and
 * rewrites the shared label. Once score reaches 10 it reports completion every frame; disabling
 * resets the counters and destroys the label.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class VirusKilling : MonoBehaviour
{
    public int score;
       public GameObject virus;
    public Transform[] spawnPoints;
    public List<Transform> whereToSpawn;
    private float timer;
    private float spawnrate;
    private int c;
    public GameObject parent;
    public GameObject scoreText;
    public int maxScore;
    public GameObject text;
    
    void Start()
    {
        // Integer Random.Range excludes its upper bound, so the first wait is 1 or 2 seconds.
        spawnrate = Random.Range(1,3);
        whereToSpawn = new List<Transform>();
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            whereToSpawn.Add(spawnPoints[i]);
        }

        GameObject g = GameObject.FindWithTag("Canvas");
        text = Instantiate(scoreText,new Vector3(g.transform.position.x,g.transform.position.y-2.8f,g.transform.position.z) , Quaternion.identity, g.transform);

    }

    private void OnEnable()
    {
         if(text != null){
            text = Instantiate(text,Vector3.zero,Quaternion.identity, GameObject.FindWithTag("Canvas").transform);
    }
    }
    // Update is called once per frame
    void Update()
    {
        if(score < 10){
           timer += Time.deltaTime;
        if(timer >= spawnrate){

            // The bound is redrawn on each pass, so a second virus spawns only when the redraw
            // gives 2.
            for (int i = 0; i < Random.Range(1,3); i++)
            {
                int index = Random.Range(0,whereToSpawn.Count);
                    GameObject g =  Instantiate(virus,whereToSpawn[index].transform.position,Quaternion.identity,parent.transform);
                    g.GetComponent<Virus>().force = whereToSpawn[index].GetComponent<VirusPositions>().forceDir/16;
                    // Removing the used point keeps one wave's viruses apart; the list is refilled
                    // below.
                    whereToSpawn.Remove(whereToSpawn[index]);
            }
            
            whereToSpawn = new List<Transform>();
            for (int i = 0; i < spawnPoints.Length; i++)
            {
                whereToSpawn.Add(spawnPoints[i]);
            }
            timer = 0;
            // Later waits are 2, 3 or 4 seconds.
            spawnrate = Random.Range(2,5);
        }
        }else{
            GetComponent<CheckMiniGame>().GameCompleted();
        }
    }



    private void OnDisable()
    {
        timer = 0;
        score = 0;
        Destroy(text);
    }
}

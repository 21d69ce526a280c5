/*
 * Drives one tappable virus: it takes a random palette colour, is pushed every frame by a force
 * its spawner sets, and on a click adds one point to the VirusKilling parent and removes itself;
 * otherwise it expires after five seconds.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Virus : MonoBehaviour,IPointerDownHandler
{
    public Vector2 force;
    Vector2 aPos;

    public Color[] pallets;

    public GameObject child;
    void Start()
    {
        GetComponent<SpriteRenderer>().color = pallets[UnityEngine.Random.Range(0,pallets.Length)];
        // The child copies the colour just picked, so both sprites always match.
        child.GetComponent<SpriteRenderer>().color = GetComponent<SpriteRenderer>().color; 
        Destroy(gameObject,5);
    }

    // Update is called once per frame
    void Update()
    {
       GetComponent<Rigidbody2D>().AddForce(force);
    }

    public void OnPointerDown(PointerEventData data) 
    {
      
    }

    public void OnMouseDown()
    {
        if(GetComponentInParent<VirusKilling>().score < GetComponentInParent<VirusKilling>().maxScore){
            VirusKilling v;
            v = GetComponentInParent<VirusKilling>();
             v.score++;
            v.text.GetComponent<Text>().text = v.score.ToString() + "/" + v.maxScore.ToString() + " :ﺯﺎﯿﺘﻣﺍ" ;
            Destroy(gameObject);
        }
    }



}

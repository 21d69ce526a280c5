/*
 * Sets up and checks the block-rotation puzzle. On start each block takes a distinct random slot
 * from blockPlace, then one to four blocks get a random quarter-turn recorded in their Rotat
 * component. Each frame it asks the trueBlack blocks, through Rotat, whether they sit correctly
 * and reports completion once all of them do.
 */
using System.Collections.Generic;
using UnityEngine;

public class manageBlouk : MonoBehaviour
{
    public GameObject[] blocks;
    public GameObject[] trueBlack;
    
    public List<GameObject> blockPlace;
    private List<GameObject> blocksToChoose;
    private int i;
    
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < blocks.Length; i++)
        {
            int l = Random.Range(0, blockPlace.Count);
            blocks[i].GetComponent<RectTransform>().anchoredPosition = blockPlace[l].GetComponent<RectTransform>().anchoredPosition;
            // Removing the used slot keeps two blocks off one place, so blockPlace needs at least
            // as many entries as there are blocks.
            blockPlace.Remove(blockPlace[l]);
        }

        blocksToChoose = new List<GameObject>();
        for (int i = 0; i < blocks.Length; i++)
        {
            blocksToChoose.Add(blocks[i]);
        }
        // The bound is redrawn on each pass, so passes stop at the first redraw not above K: one
        // block always turns, and four turn only after draws of 2, 3 and 4.
        for (int K = 0; K < Random.Range(1,5); K++)
        {
            GameObject block = blocksToChoose[Random.Range(0, blocksToChoose.Count)];
            blocksToChoose.Remove(block);
            // The value a is 1, 2 or 3, so each chosen block starts turned 90, 180 or 270 degrees.
            int rotationAngeles = block.GetComponent<Rotat>().a=Random.Range(1, 4);
            switch (rotationAngeles)
            {
                case 1:
                
                    block.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 90);
                    break;
                
                case 2:
                    block.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 180);
                    break;
                
                case 3:
                    block.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 270);
                    break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Completion is reported on every frame while the puzzle stays solved.
        if (CheckPuzzle())
        {
           gameObject.GetComponent<CheckMiniGame>().GameCompleted();
        }
    }
    
    bool CheckPuzzle()
    {
        for ( i = 0; i < trueBlack.Length; i++)
        {
            if (!trueBlack[i].GetComponent<Rotat>().cheek)
                return false;
        }

        return true;
    }
}

/*
 * Marks which of two shop tabs is selected by tinting each tab button and its first child Image
 * white, and every other tab with the deactive color. OnEnable picks buttons[0] when clothSection
 * is active and buttons[1] otherwise. The selectedBtn method dims all buttons before whitening the
 * one it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSection : MonoBehaviour
{

    [SerializeField]
    GameObject clothSection;
    [SerializeField]
    GameObject diamondSection;
    [SerializeField]
    Image[] buttons;
    [SerializeField]
    Color deactive;
    private void OnEnable()
    {

        
        if (clothSection.activeSelf)
        {
            buttons[0].color = Color.white;
            buttons[0].transform.GetChild(0).GetComponent<Image>().color = Color.white;
            buttons[1].color = deactive;
            buttons[1].transform.GetChild(0).GetComponent<Image>().color = deactive;
        }
        else
        {
            buttons[0].color = deactive;
            buttons[0].transform.GetChild(0).GetComponent<Image>().color = deactive;
            buttons[1].color = Color.white;
            buttons[1].transform.GetChild(0).GetComponent<Image>().color = Color.white;


        }
    }
    /// <summary>
    /// The argument need not be an element of buttons. Every tinted Image must have a child at
    /// index 0 that carries an Image, or GetComponent returns null and the color set throws.
    /// </summary>
    public void selectedBtn(Image button)
    {

        foreach (var item in buttons)
        {
            item.color = deactive;
            item.transform.GetChild(0).GetComponent<Image>().color = deactive;
        }
        button.color = Color.white;
        button.transform.GetChild(0).GetComponent<Image>().color = Color.white;
    }
}

/*
 * Runs a keypad mini-game. The player types characters toward setCode, can delete the last one,
 * and confirms with Verify, which reports completion to CheckMiniGame once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Code_Sabotage : MonoBehaviour
{
    [SerializeField] Text inputfield, codefield;
    AudioSource source;
    [SerializeField] AudioClip clip;
    [SerializeField] AudioClip rejectClip;
    public string setCode;
    public bool left;
    bool gameOver;

    private void OnEnable()
    {
        gameOver = false;
        source = GetComponent<AudioSource>();
        codefield.text = setCode;
        inputfield.text = "";
    }

    public void textinput(string character)
    {
        // Input stops at four characters, because appending is allowed only while the length is 0
        // to 3.
        if (inputfield.text.Length > 3)
        {
            return;
        }
        source.PlayOneShot(clip);
        inputfield.text += character;
    }

    public void Verify()
    {
        if (inputfield.text == setCode)
        {
            // gameOver blocks a second GameCompleted call if Verify is pressed again; OnEnable
            // clears it for the next round.
            if (gameOver)
                return;
            gameOver = true;
            GetComponent<CheckMiniGame>().GameCompleted();
        }
        else
        {
            inputfield.text = "";
        }
    }

    public void removeText()
    {
        if (inputfield.text.Length == 0)
            return;
        if (gameOver)
            return;
        source.PlayOneShot(rejectClip);
        string str = inputfield.text;
        str = str.Substring(0, str.Length - 1);
        inputfield.text = str;

    }
}

/*
 * Makes an InputField store each typed character uppercased.
 */
using UnityEngine;
using UnityEngine.UI;

public class toUpperCase: MonoBehaviour
{
    public InputField inputField;
    // Start is called before the first frame update
    void Start()
    {
        // The returned character replaces the typed one.
        inputField.onValidateInput += delegate (string s, int index, char addedChar) { return char.ToUpper(addedChar); };
    }

}

/*
 * Converts six-digit hex colour strings to Unity colours and unwraps Socket.IO event payloads into
 * plain JSON text.
 */
using Dpoch.SocketIO;
using UnityEngine;

public class PlayerConnection : MonoBehaviour
{
    private PlayerData recieveddata;

    private PlayerData info3;

   

    int HexToDec(string hex)
    {
        int dec = System.Convert.ToInt32(hex, 16);
        return dec;
    }

    float HexToFloatNormalized(string hex)
    {
        // Dividing by 255 maps a byte to the 0 to 1 range; for example "80" is 128, about 0.502.
        float f = HexToDec(hex) / 255f;
        return f;
    }

    public Color GetColorFromString(string hexString)
    {
        string rString, gString, bString;
        // The string needs at least six hex digits and no leading #; alpha stays 1.
        rString = hexString.Substring(0, 2);
        gString = hexString.Substring(2, 2);
        bString = hexString.Substring(4, 2);

        float r = HexToFloatNormalized(rString);
        float g = HexToFloatNormalized(gString);
        float b = HexToFloatNormalized(bString);

        return new Color(r, g, b);
    }

    string ParseJson(SocketIOEvent ev)
    {
        string text = ev.Data[0].ToString();
        // Undoes the string's escapes, then drops the first and last characters, the wrapping
        // quotes, leaving raw JSON text.
        text = System.Text.RegularExpressions.Regex.Unescape(text);
        text = text.Substring(1, text.Length - 2);

        return text;
    }
}

/*
 * Draws an on-screen panel, also active in edit mode, with four rows of a button and a text field
 * that convert between a comma-separated list of decimal byte values and hex or Base64 text.
 * Conversions run only when a button is clicked: StrToBytes parses the decimal field before the
 * bytes go to ByteTool, and BytesToStr formats ByteTool's byte results back into that same field.
 */
using UnityEngine;
using System.Text;


[ExecuteInEditMode]
public partial class ByteTest : MonoBehaviour
{
	private void OnGUI ()
    {
        // GUI.skin is shared by all OnGUI drawing, so the font sizes changed below are restored at
        // the end; both styles get back the button's saved size.
        float oldSize = GUI.skin.button.fontSize;

        // Font size scales with screen width from 18 at 1024 px; for example, at 1920 px wide, 18
        // * 1920 / 1024 = 33.75, which rounds to 34.
        GUI.skin.button.fontSize = Mathf.RoundToInt(18 * Screen.width * 1f / 1024);
        GUI.skin.textField.fontSize = Mathf.RoundToInt(18 * Screen.width * 1f / 1024);

        float d = Screen.width;
        float ver = Screen.height;
        // Every size comes from the width only; at 1024 px wide this gives a margin of about 10, a
        // width of about 174 and a height of about 41, and each row moves down by its height plus
        // that margin.
        Rect r = new Rect(d * 0.01f, d * 0.01f, d * 0.17f, d * 0.04f);
        float originalX = r.x;

        if (GUI.Button(r, "Bytes → Hex"))
            hexStr = ByteTool.BytesToHex(StrToBytes(bytesStr));

        r.x += r.width + d * 0.01f;
        // The first and third rows edit the same bytesStr, so either field shows and changes the
        // same text.
        bytesStr = GUI.TextField(r, bytesStr);
        r.x = originalX;
        r.y += r.height + d * 0.01f;

        if (GUI.Button(r, "Hex → Bytes"))
            bytesStr = BytesToStr(ByteTool.HexToBytes(hexStr));
        r.x += r.width + d * 0.01f;

        hexStr = GUI.TextField(r, hexStr);
        r.x = originalX;
        r.y += r.height + d * 0.01f;

        if (GUI.Button(r, "Bytes → Base64"))
            base64Str = ByteTool.BytesToBase64(StrToBytes(bytesStr));
        r.x += r.width + d * 0.01f;
        bytesStr = GUI.TextField(r, bytesStr);
        r.x = originalX;
        r.y += r.height + d * 0.01f;

        if (GUI.Button(r, "Base64 → Bytes"))
            bytesStr = BytesToStr(ByteTool.Base64ToBytes(base64Str));
        r.x += r.width + d * 0.01f;
        base64Str = GUI.TextField(r, base64Str);
        r.x = originalX;

        GUI.skin.button.fontSize = (int)oldSize;
        GUI.skin.textField.fontSize = (int)oldSize;
    }

    private byte[] StrToBytes(string str)
    {
        // An empty input gives one empty piece and so one zero byte; any piece that fails to
        // parse, such as "300" or "x", stays 0 because TryParse writes 0 on failure.
        string[] stringBytes = str.Split(',');
        byte[] bytes = new byte[stringBytes.Length];
        for (int i = 0; i < bytes.Length; i++)
        {
            byte.TryParse(stringBytes[i], out bytes[i]);
        }

        return bytes;
    }

    private string BytesToStr(byte[] bytes)
    {
        StringBuilder str = new StringBuilder();
        for (int i = 0; i < bytes.Length; i++)
        {
            str.Append(bytes[i].ToString());

            // The ", " separator parses back through StrToBytes because byte parsing allows
            // surrounding whitespace.
            if (i < bytes.Length-1)
                str.Append(", ");
        }

        return str.ToString();
    }
}

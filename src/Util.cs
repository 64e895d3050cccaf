/*
 * Holds static helpers for a Unity scene: an image object built from Resources, a screen-width
 * scale factor, weighted random selection, conversion of time into 60 fps frames, optional UTF-16
 * file logging, recursive layer changes and swapping a renderer's main texture. None of the
 * helpers keeps state; logger reads its switch and file path from Property.
 */
using UnityEngine;
using System.IO;
using System.Text;

public static class Util
{
    // z・・・深度
    public static GameObject getImage(float z, string name)
    {
        GUITexture gui = new GUITexture();

        GameObject effect = new GameObject();
        effect.transform.position = new Vector3(0, 0, z);
        // The zero scale and the large pixel inset below place the 128x128 image far outside a
        // typical screen.
        effect.transform.localScale = Vector3.zero;

        effect.gameObject.AddComponent(gui.GetType());

        effect.guiTexture.texture = (Texture2D)Resources.Load(name);
        effect.gameObject.guiTexture.pixelInset = new Rect(10000, 10000, 128, 128);

        return effect;
    }

    public static float fixRate()
    {
        if (Screen.width > 480)
        {
            return 1.0f;
        }
        // Widths above 480 give 1. Narrower screens scale down, so 320 gives about 0.667.
        return Screen.width / 480f;
    }
    /// <summary>
    /// 賽を振る（整数配列を渡す）
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static int dice(int[] data)
    {
        // 足しこんで大きさを求める
        int total = 0;
        int i = 0;
        for (i = 0; i < data.Length; i++)
        {
            total += data[i];
        }

        // 和を掛けてその端数を返却
        int rand = (int)((double)Random.Range(0.0f, 1.0f) * (double)total);

        // どれに該当するかを確認
        total = 0;
        // Stays -1 when no running sum exceeds rand, as with an empty array or all-zero weights.
        int index = -1;
        // Each entry is a weight, and the first entry whose running sum exceeds rand is chosen.
        // For {1,3}, total is 4. A rand of 2 skips index 0 (sum 1) and picks index 1 (sum 4).
        for (i = 0; i < data.Length; i++)
        {
            total += data[i];

            if (total > rand)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// 60fpsに変換したフレームレートを作成する
    /// </summary>
    /// <param name="delta"></param>
    /// <returns></returns>
    public static float GetFrameRate(float delta)
    {
        float frameDuration = 1f / 60f;
        // Gives elapsed time as a count of 60 fps frames, so a delta of 1/30 s gives 2.
        return delta / frameDuration;
    }

    public static void logger(string line)
    {
        if (Property.logging == false)
        {
            return;
        }

        Encoding enc = System.Text.Encoding.GetEncoding("UTF-16");
        // Opens the file in append mode on each call and closes it after one line.
        StreamWriter writer = new StreamWriter(Property.logfile, true, enc);
        writer.WriteLine(line);
        writer.Close();
    }
    public static void changeLayer(GameObject gameObject, int newLayer)
    {
        if (null == gameObject)
        {
            return;
        }
        gameObject.layer = newLayer;

        // Recurses through every descendant, so the whole hierarchy ends up on newLayer.
        foreach (Transform child in gameObject.transform)
        {
            if (null == child)
            {
                continue;
            }
            changeLayer(child.gameObject, newLayer);
        }
    }

    public static void changeTexture(GameObject gameObject, string texturePath)
    {
        Texture2D texture = (Texture2D)Resources.Load(texturePath, typeof(Texture2D));
        // If the resource is missing or not a Texture2D, the material is left unchanged.
        if (texture != null)
        {
            gameObject.GetComponent<Renderer>().material.mainTexture = texture;
        }
    }
}

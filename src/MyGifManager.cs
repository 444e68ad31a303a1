/*
 * Saves a list of GIF frames to the app's persistent data folder when the object is built. Each
 * frame is written as its own numbered PNG file, and a text file stores the name, id, loop count,
 * width and height, then one delay per frame, one value per line. Files that already exist are
 * left as they are.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UniGif;
[Serializable]
public class MyGifManager
{

    public string Name;
    public int ID;
    public List<GifTexture> MyGif;
    public int LoopCount;
    public int Width;
    public int Height;
    string Key = "_gif_";
    string TextureExtention = ".png";

    public MyGifManager(string name,int id, List<GifTexture> mygif,int loopcount, int width, int height)
    {
        this.Name = name;
        this.ID = id;
        this.MyGif = mygif;
        this.LoopCount = loopcount;
        this.Width = width;
        this.Height = height;
        // Frame files add the index and ".png" to this base, and the info file adds ".txt"; for
        // Name "cat", frame 0 becomes ".../cat_gif_0.png".
        string path = Application.persistentDataPath  + "/" + Name + Key;
        int i = 0;
        var infofilecontent = name + "\n" + id.ToString() + "\n" + loopcount.ToString() + "\n" + width.ToString() + "\n" + height.ToString();
       
        foreach (GifTexture item in MyGif)
        {
            byte[] bytes = item.m_texture2d.EncodeToPNG();
            if (!File.Exists(path + i.ToString() + TextureExtention))
            {
                File.WriteAllBytes(path + i.ToString() + TextureExtention, bytes);
            }
            i += 1;
            infofilecontent += "\n" + item.m_delaySec;
        }
        if (!File.Exists(path + ".txt"))
        {
            File.WriteAllText(path + ".txt", infofilecontent);
        }
       
   }

   
}

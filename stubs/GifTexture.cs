// Stand-in for the GIF library's frame (UniGif.GifTexture), which no registry here serves: one
// decoded frame and its delay.
using UnityEngine;

namespace UniGif
{
    public class GifTexture
    {
        public Texture2D m_texture2d;
        public float m_delaySec;

        public GifTexture(Texture2D texture2d, float delaySec)
        {
            m_texture2d = texture2d;
            m_delaySec = delaySec;
        }
    }
}

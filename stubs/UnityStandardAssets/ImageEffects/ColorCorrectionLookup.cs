// Stand-in for Standard Assets' ColorCorrectionLookup image effect: keeps its settings, draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionLookup : MonoBehaviour
    {
        // (sic) The caller's spelling.
        public float ScaleMultipier = 1f;

#pragma warning disable 414 // Kept, not read: nothing is drawn.
        private Texture2D convertedLut;
#pragma warning restore 414

        /// <summary>
        /// Keeps the texture as the converted lookup; null clears it. The path is not used.
        /// </summary>
        public void Convert(Texture2D lutTexture, string path)
        {
            convertedLut = lutTexture;
        }
    }
}

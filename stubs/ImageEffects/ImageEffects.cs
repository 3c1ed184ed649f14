// A plain stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects):
// camera behaviours that keep the settings the game gives them; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;
        Material effectMaterial;

        /// <summary>The effect's material, made from shader on first use.</summary>
        protected Material material
        {
            get
            {
                if (effectMaterial == null) effectMaterial = new Material(shader);
                return effectMaterial;
            }
        }
    }

    public class BlurOptimized : MonoBehaviour
    {
        public float blurSize = 3f;
        public float lerp;
    }

    public class ColorCorrectionRamp : MonoBehaviour
    {
        public float lerp;
        public float desatuation;
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity = 0.036f;
    }
}

/*
 * Image effect that, on every rendered frame, passes lerpTexture as _LerpMask and desatuationRatio
 * as _Lerp to the material from ImageEffectBase, then blits the screen through it.
 * Set_desatuationRatio only stores the value, and the next rendered frame uses it.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    [ExecuteInEditMode]
    [AddComponentMenu("Image Effects/Color Adjustments/Desatuation_Lerp")]
    public class Desatuation_Lerp : ImageEffectBase
    {

        public Texture lerpTexture;
        public float desatuationRatio;

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {

            material.SetTexture("_LerpMask", lerpTexture);
            material.SetFloat("_Lerp", desatuationRatio);

            Graphics.Blit(source, destination, material);
        }

        public void Set_desatuationRatio(float desatuationRatio)
        {
            this.desatuationRatio = desatuationRatio;
        }
    }
}

/*
 * Controls the camera's image effects through a singleton and moves the camera between cages. Each
 * Set method switches its effect on when needed and writes its parameters, and each Off method
 * switches it off. Awake disables the blur and the color ramp. MoveCameraToCage places the camera
 * on a row of cages spaced cageOffset_X apart along x.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour
{
    public static CameraController instance;

    public Camera mainCamera;
    public UnityStandardAssets.ImageEffects.ColorCorrectionRamp colorCorrenctionRamp;
    public UnityStandardAssets.ImageEffects.BlurOptimized blurOptimized;
    public UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration vignetteAndChromaticAberration;
    public UnityStandardAssets.ImageEffects.Desatuation_Lerp desatuation_Lerp;

    public float cageOffset_X = 50;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }

        // The vignette is left in its scene-saved state until the first Off call.
        colorCorrenctionRamp.enabled = false;
        blurOptimized.enabled = false;
    }

    public void SetBlur(float blurSize, float lerp)
    {
        if (!blurOptimized.enabled)
        {
            blurOptimized.enabled = true;
        }

        blurOptimized.lerp = lerp;
        blurOptimized.blurSize = blurSize;
    }

    public void OffBlur()
    {
        blurOptimized.enabled = false;
    }

    public void SetColorCorrectionRamp(float lerp, float desautation)
    {
        if (!colorCorrenctionRamp.enabled)
        {
            colorCorrenctionRamp.enabled = true;
        }

        colorCorrenctionRamp.lerp = lerp;
        colorCorrenctionRamp.desatuation = desautation;

    }

    public void OffColorCorrectionRamp()
    {
        colorCorrenctionRamp.enabled = false;
    }

    public void SetVignetteAndChromaticAberration(float vignetteWeight)
    {
        if (!vignetteAndChromaticAberration.enabled)
        {
            vignetteAndChromaticAberration.enabled = true;
        }

        vignetteAndChromaticAberration.intensity = vignetteWeight;
    }

    public void OffVignetteAndChromaticAberration()
    {
        vignetteAndChromaticAberration.enabled = false;
    }

    public void MoveCameraToCage(int index)
    {
        // x = index × cageOffset_X, with y and z kept. For example, index 3 with the default 50
        // gives x = 150.
        mainCamera.transform.position = new Vector3(index * cageOffset_X, mainCamera.transform.position.y, mainCamera.transform.position.z);
    }
}

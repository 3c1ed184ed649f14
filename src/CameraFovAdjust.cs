/*
 * Sets the camera's field of view once at Start from its aspect ratio, in edit mode as well. It
 * blends from 34.5 at 4:3 to 26 at 2463:1125 and clamps outside that range; for example, aspect
 * 2.0 gives t ≈ 0.78 and a field of view of about 27.9.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraFovAdjust : MonoBehaviour
{
    Camera mainCamera;

    public float aspectRaitio;

    float ratio4_3 = 1.3333334f;
    float ratio18_9 = 2f;
    float ratio2463_1125 = 2.1893334f;

    private void Awake()
    {
        mainCamera = GetComponent<Camera>();
    }

    // Use this for initialization
    void Start()
    {
        AdjustFOV();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void AdjustFOV()
    {
        aspectRaitio = mainCamera.aspect;
        float FOV_Temp = Mathf.Lerp(34.5f, 26, (aspectRaitio - ratio4_3) / (ratio2463_1125 - ratio4_3));
        mainCamera.fieldOfView = FOV_Temp;
    }
}

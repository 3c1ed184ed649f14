using UnityEngine;

/// <summary>
/// Swaps the animal's face sprites (front and side views) for an expression and back to the
/// default face.
/// </summary>
public class FaceRenderer : MonoBehaviour
{
    static float SHORT_FACE_TIME = 2f;

    public SpriteRenderer[] faceSpriteRenderers;
    public ScriptableObjectSpriteList faceSpriteList;

    Sprite[] defaultFaces;

    void Awake()
    {
        defaultFaces = new Sprite[faceSpriteRenderers.Length];
        for (int i = 0; i < faceSpriteRenderers.Length; i++)
        {
            defaultFaces[i] = faceSpriteRenderers[i].sprite;
        }
    }

    /// <summary>
    /// With keep the face stays until clearFace; otherwise it returns to the default after two
    /// seconds.
    /// </summary>
    public void SetFace(FaceType face, bool keep)
    {
        CancelInvoke("clearFace");
        Sprite faceSprite = faceSpriteList.get(face.ToString());
        foreach (SpriteRenderer faceSpriteRenderer in faceSpriteRenderers)
        {
            faceSpriteRenderer.sprite = faceSprite;
        }
        if (!keep)
        {
            Invoke("clearFace", SHORT_FACE_TIME);
        }
    }

    public void clearFace()
    {
        CancelInvoke("clearFace");
        for (int i = 0; i < faceSpriteRenderers.Length; i++)
        {
            faceSpriteRenderers[i].sprite = defaultFaces[i];
        }
    }
}

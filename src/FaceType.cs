/// <summary>
/// Facial expressions; FaceRenderer looks the face sprite up by the name.
/// </summary>
public enum FaceType
{
    laugh,
    love,
    sad,
    proud,
    frown,
    shy,
    sulk
}

/// <summary>
/// Big text image of a contest; the value indexes ContestUIController.TextSprites.
/// </summary>
public enum ImageTextType
{
    start = 0,
    finish = 1,
}

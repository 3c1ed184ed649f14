/// <summary>
/// The voice an animal's sounds are played in.
/// </summary>
public enum VoiceType
{
    cute,
    cheerful,
    girly,
    heavy,
    relaxed
}

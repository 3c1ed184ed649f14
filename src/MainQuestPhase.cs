/// <summary>
/// Phase of the current main quest; close means no quest is open (waiting for the next one, or
/// none left).
/// </summary>
public enum MainQuestPhase
{
    close,
    onGoing,
    achieved
}

/// <summary>State of an animal's social event; none means no event is running.</summary>
public enum AnimalEventState
{
    none = 0,
    love,
    loveTarget,
    loveResult,
    loveBuf,
    sad,
    gag,
    gagWatching,
    gagBuf,
    invent,
    inventWatching,
    inventResult
}

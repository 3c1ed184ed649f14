/// <summary>Phase of a contest round: before the start (taps only jump the pets), playing, finished.</summary>
public enum ContestState
{
    ready,
    play,
    end
}

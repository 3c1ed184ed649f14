using System;

/// <summary>
/// The result of one contest level: entered, best rank (lower is better; a rank above 3 shows no
/// badge) and whether the boss was beaten.
/// </summary>
[Serializable]
public class ContestResultData
{
    public bool entered;
    // ContestManager's "no result" rank, so any rank reached beats it.
    public ScInt bestScore = 100;
    public bool winBoss;
}

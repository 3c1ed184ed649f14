/// <summary>The app edition: the full game, or the Start Edition with its own store ids and ad units.</summary>
public enum GameEdition
{
    FullEdition,
    StartEdition,
}

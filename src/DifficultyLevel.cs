/// <summary>
/// Difficulty of a game. Saved as an int and mapped to the dropdown index, so the order stays fixed.
/// </summary>
public enum DifficultyLevel
{
    Peaceful,
    Easy,
    Normal,
    Hard
}

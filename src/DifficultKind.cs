/// <summary>
/// Campaign difficulty. The numbers are stored and give the stars (value + 1), so the order stays.
/// </summary>
public enum DifficultKind
{
    Easy = 0,
    Medium = 1,
    Hard = 2
}

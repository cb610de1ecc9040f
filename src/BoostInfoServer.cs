/// <summary>
/// What the server is told about one kind of boost: its kind as text, the number owned and its
/// value.
/// </summary>
public class BoostInfoServer
{
    public string id;
    public int numberOfBoost;
    public int value;
}

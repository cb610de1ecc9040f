/// <summary>
/// What the server is told about one aircraft, wingman or device: its kind as an int, its progress,
/// its parts and its state as text.
/// </summary>
public class EquipmentInfoServer
{
    public int id;
    public int rank;
    public int subRank;
    public int moduleNumber;
    public int craftNumber;
    public string state;
}

/// <summary>
/// Shared state of the records used before version 4.0 (AircraftInfo, WingmanInfo, DeviceInfo),
/// each saved under the bare enum name. The handlers only load these to migrate them into the
/// EquipmentInfoNew records. Upgrade and Save do nothing at this level.
/// </summary>
public class EquipmentInfo
{
    public string name;
    public string description;
    protected int rank;                      //hạng hiện tại
    protected int subRank;                   //cấp hiện tại

    public string mission;

    public EquipmentState state;

    //Module đang sở hữu
    public int moduleNumber;

    public int craftNumber;

    //Cấp độ để được mở khoá
    protected int userRankToUnlock;

    //Được mua hay ko? ( trên chợ đen )
    public bool isCanBuy;

    public virtual void Upgrade()
    {
    }

    public virtual int GetRank()
    {
        return this.rank;
    }

    public virtual int GetSubrank()
    {
        return this.subRank;
    }

    public virtual int GetUserRankToUnlock()
    {
        return this.userRankToUnlock;
    }

    /// <summary>
    /// Fixed rank used for try-out levels.
    /// </summary>
    public int GetRankTry()
    {
        return GameDataInfo.RANK_OF_EQUIPMENT_TO_TRY;
    }

    public virtual void Save()
    {
    }
}

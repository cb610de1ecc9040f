/// <summary>
/// Wingman record used before version 4.0, filled from its WingmanInfoInitSheet row and saved
/// under the bare enum name. WingmanHandler migrates it into WingmanInfoNew.
/// </summary>
public class WingmanInfo : EquipmentInfo
{
    public WingmanKind id;

    /// <summary>
    /// Every field is copied from the sheet row for this id, except craftNumber, which starts at 0.
    /// </summary>
    public WingmanInfo(int id)
    {
        this.id = (WingmanKind)id;
        this.name = WingmanInfoInitSheet.Get(id).name;
        this.description = WingmanInfoInitSheet.Get(id).description;
        this.rank = WingmanInfoInitSheet.Get(id).startRank;
        this.subRank = WingmanInfoInitSheet.Get(id).startSubrank;
        this.mission = WingmanInfoInitSheet.Get(id).missionID;
        this.state = (EquipmentState)WingmanInfoInitSheet.Get(id).stateByInteger;
        this.moduleNumber = WingmanInfoInitSheet.Get(id).moduleNumber;
        this.userRankToUnlock = WingmanInfoInitSheet.Get(id).rankToUnlock;
        this.isCanBuy = WingmanInfoInitSheet.Get(id).canBuy;
        this.craftNumber = 0;
    }

    /// <summary>
    /// Never returns below the sheet's startRank. A lower stored rank is raised in memory here but
    /// not saved.
    /// </summary>
    public override int GetRank()
    {
        if (this.rank < WingmanInfoInitSheet.Get((int)id).startRank)
        {
            this.rank = WingmanInfoInitSheet.Get((int)id).startRank;
        }
        return this.rank;
    }

    public override void Save()
    {
        SaveLoadHandler.Save(id.ToString(), this);
    }
}

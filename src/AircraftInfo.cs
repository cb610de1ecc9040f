/// <summary>
/// Aircraft record used before version 4.0, filled from its AircraftInfoInitSheet row and saved
/// under the bare enum name. AircraftHandler migrates it into AircraftInfoNew.
/// </summary>
public class AircraftInfo : EquipmentInfo
{
    public AircraftKind id;

    /// <summary>
    /// Every field is copied from the sheet row for this id, except craftNumber, which starts at 0.
    /// </summary>
    public AircraftInfo(int id)
    {
        this.id = (AircraftKind)id;
        this.name = AircraftInfoInitSheet.Get(id).name;
        this.description = AircraftInfoInitSheet.Get(id).description;
        this.rank = AircraftInfoInitSheet.Get(id).startRank;
        this.subRank = AircraftInfoInitSheet.Get(id).startSubrank;
        this.mission = AircraftInfoInitSheet.Get(id).missionID;
        this.state = (EquipmentState)AircraftInfoInitSheet.Get(id).stateByInteger;
        this.moduleNumber = AircraftInfoInitSheet.Get(id).moduleNumber;
        this.userRankToUnlock = AircraftInfoInitSheet.Get(id).rankToUnlock;
        this.isCanBuy = AircraftInfoInitSheet.Get(id).canBuy;
        this.craftNumber = 0;
    }

    /// <summary>
    /// Never returns below the sheet's startRank. A lower stored rank is raised in memory here but
    /// not saved.
    /// </summary>
    public override int GetRank()
    {
        if (this.rank < AircraftInfoInitSheet.Get((int)id).startRank)
        {
            this.rank = AircraftInfoInitSheet.Get((int)id).startRank;
        }
        return this.rank;
    }

    public override void Save()
    {
        SaveLoadHandler.Save(id.ToString(), this);
    }
}

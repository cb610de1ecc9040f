/// <summary>
/// Quests whose progress QuestHandlerRework counts: upgrading an aircraft, a wingman or a device.
/// </summary>
public enum QuestName
{
    PrepareForBattle,
    MoreGunsMoreFun,
    EngineeringSideJob
}

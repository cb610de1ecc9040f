/// <summary>
/// Save helpers for single values that several classes write, beside SaveLoadHandler. Each uses the
/// same key as the class that owns the value.
/// </summary>
public class SaveLoadAdapter
{
    /// <summary>
    /// The combat event energy balance, under the key CombatEventManager.SaveNumberOfEnergy uses.
    /// </summary>
    public static void SaveNumberOfEventEnergy(int numberOfEventEnergy)
    {
        SaveLoadHandler.Save(GameDataInfo.KEY_NUMBER_OF_COMBAT_EVENT_ENERGY, numberOfEventEnergy);
    }
}

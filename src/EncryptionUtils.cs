using BayatGames.SaveGamePro;

/// <summary>
/// Carries saves written before encryption over to the encrypted format.
/// </summary>
public static class EncryptionUtils
{
    /// <summary>
    /// Re-saves every existing save with the given settings: each one is read as it was written,
    /// without encryption, and written again under the same identifier.
    /// </summary>
    public static void EncryptAll(SaveGameSettings settings)
    {
        SaveGameSettings plain = settings;
        plain.Encrypt = false;
        foreach (string identifier in SaveGame.GetFiles())
        {
            object value = SaveGame.Load<object>(identifier, plain);
            SaveGame.Save<object>(identifier, value, settings);
        }
    }
}

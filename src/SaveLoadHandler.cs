/*
 * Static wrapper over the SaveGame library's save, load, exists and delete calls, keyed by string;
 * the other files here keep their saved values through it.
 */
using BayatGames.SaveGamePro;
using BayatGames.SaveGamePro.Encryption;

public class SaveLoadHandler
{
    public static void Save<T>(string key, T value)
    {
        SaveGame.Save<T>(key, value);
    }

    public static T Load<T>(string key)
    {
        return SaveGame.Load<T>(key);
    }

    public static bool Exist(string key)
    {
        return SaveGame.Exists(key);
    }

    public static void DeleteKey(string key)
    {
        SaveGame.Delete(key);
    }
}

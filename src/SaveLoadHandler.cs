using BayatGames.SaveGamePro;
using BayatGames.SaveGamePro.Encryption;

/// <summary>
/// Static pass-through to Save Game Pro. Every key is global, so each value needs its own key name.
/// </summary>
public class SaveLoadHandler
{
    public static void Save<T>(string key, T obj)
    {
        SaveGame.Save<T>(key, obj);
    }

    public static T Load<T>(string key)
    {
        T result = default;
        // Callers check Exist before loading, so the result for a missing key is left to the
        // library.
        result = SaveGame.Load<T>(key);

        return result;
    }

    public static bool Exist(string key)
    {
        bool flag = false;
        flag = SaveGame.Exists(key);

        return flag;
    }

    public static void DeleteKey(string key)
    {
        SaveGame.Delete(key);
    }
}

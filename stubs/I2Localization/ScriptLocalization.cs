// Stand-in for I2 Localization's ScriptLocalization: the class I2 generates with one property per term the scripts name.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        public static string key_play { get { return LocalizationManager.GetTranslation("key_play"); } }
    }
}

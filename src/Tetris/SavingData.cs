/*
 * Thin wrapper over EncryptedPlayerPrefs that reads ints and floats by string key, with 0 as the
 * default, writes them, and seeds first-launch defaults. Keys used across the game include Coins,
 * CurrentSkin, Skin<n> and the Save* keys of the stored field.
 */
namespace Tetris
{
    /// <summary>
    /// Сохранённые данные игры (через EncryptedPlayerPrefs)
    /// </summary>
    public static class SavingData
    {
        public static int GetData(string key)
        {
            return EncryptedPlayerPrefs.GetInt(key, 0);
        }

        public static int GetData(string key, int defaultValue)
        {
            return EncryptedPlayerPrefs.GetInt(key, defaultValue);
        }

        public static float GetFloatData(string key)
        {
            return EncryptedPlayerPrefs.GetFloat(key, 0f);
        }

        public static void SetData(string key, int value)
        {
            EncryptedPlayerPrefs.SetInt(key, value);
        }

        public static void SetData(string key, float value)
        {
            EncryptedPlayerPrefs.SetFloat(key, value);
        }

        /// <summary>
        /// Значения первого запуска для ключей, которые читаются, но иначе не задаются
        /// </summary>
        public static void SetFirstLaunchData()
        {
            SetDefault("FirstRun", 1);
            SetDefault("SensibilityMin", 40);
            SetDefault("SensibilityMax", 160);
            SetDefault("NewsInGame", 1);
        }

        private static void SetDefault(string key, int value)
        {
            // An existing value, even 0, is left alone, so FirstRun stays 0 on later launches once
            // the tutorial has set it to 0.
            if (!EncryptedPlayerPrefs.HasKey(key))
                SetData(key, value);
        }
    }
}

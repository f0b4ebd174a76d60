/*
 * Stores the options section, whose Settings property creates default SettingsSave values on first
 * access; CreateEmpty then sets all three volumes to 1 through it.
 */
using FullSerializer;

[fsObject("1")]
public class OptionsSaveData : GameSaveData
{
    public SettingsSave settings;

    public SettingsSave Settings
    {
        get
        {
            if (settings == null)
            {
                settings = new SettingsSave();
            }
            return settings;
        }
    }

    public static OptionsSaveData CreateEmpty()
    {
        OptionsSaveData optionsSaveData = new OptionsSaveData();
        optionsSaveData.Settings.masterVolume = 1f;
        optionsSaveData.Settings.musicVolume = 1f;
        optionsSaveData.Settings.soundVolume = 1f;
        return optionsSaveData;
    }
}

/*
 * Holds player settings backed by saved keys. Each getter writes its default to storage when the
 * key is missing, then caches the value in a field; -1 marks an int cache not yet loaded. Each
 * Change method updates the cache, raises its event and then saves, so listeners see the new value
 * before it is stored.
 */
using I2.Loc;
using MoreMountains.Tools;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SettingHandler : Singleton<SettingHandler>
{
    /// <summary>
    /// Filled from storage only in Start; until then it holds the enum's first value, Relative.
    /// </summary>
    private ControlType _controlType;
    private int _music = -1;
    private int _sound = -1;
    private int _sensitive = -1;
    private int _isVibration = -1;
    private string _language = "null";
    private ControlType Default_ControlType = ControlType.Relative;
    private int Default_music = 10;
    private int Default_sound = 10;
    private int Default_sensitive = 1;
    private int Default_vibration = 1;
    private string Default_language = "English";
    /// <summary>
    /// Events start as empty delegates, so the Change methods can raise them without null checks;
    /// OnVibration belongs to the instance and the others are static.
    /// </summary>
    public event Action<bool> OnVibration = (a) => { };
    void Start()
    {
        if (SaveLoadHandler.Exist("SettingControlType"))
        {
            _controlType = SaveLoadHandler.Load<ControlType>("SettingControlType");
        }
    }
    public ControlType controlType
    {
        get
        {
            // The default is saved and cached only when the key is missing; when the key exists,
            // the getter returns the field that Start loaded.
            if (!SaveLoadHandler.Exist("SettingControlType"))
            {
                SaveLoadHandler.Save("SettingControlType", Default_ControlType);
                _controlType = Default_ControlType;
            }
            return _controlType;
        }
    }

    public int music
    {
        get
        {
            if (!SaveLoadHandler.Exist("SettingMusic"))
            {
                SaveLoadHandler.Save("SettingMusic", Default_music);
            }

            // Storage is read only on first use; after that, ChangeMusic keeps the cache current.
            if (_music < 0)
            {
                _music = SaveLoadHandler.Load<int>("SettingMusic");
            }
            return _music;
        }
    }

    public int sound
    {
        get
        {
            if (!SaveLoadHandler.Exist("SettingSound"))
            {
                SaveLoadHandler.Save("SettingSound", Default_sound);
            }
            if (_sound < 0)
            {
                _sound = SaveLoadHandler.Load<int>("SettingSound");
            }
            return _sound;
        }
    }

    public int sensitive
    {
        get
        {
            if (!SaveLoadHandler.Exist("SettingSensitive"))
            {
                SaveLoadHandler.Save("SettingSensitive", Default_sensitive);
            }
            if (_sensitive < 0)
            {
                _sensitive = SaveLoadHandler.Load<int>("SettingSensitive");
            }
            return _sensitive;
        }
    }

    public bool IsVibration
    {
        get
        {
            if (!SaveLoadHandler.Exist("VibrationSetting"))
            {
                SaveLoadHandler.Save("VibrationSetting", Default_vibration);
            }

            if(_isVibration < 0)
            {
                _isVibration = SaveLoadHandler.Load<int>("VibrationSetting");
            }
             
            // Vibration is stored as an int: 0 means off and any other value means on.
            return _isVibration != 0;
        }
    }
    
    public List<string> GetListLanguage()
    {
        // Languages and the current language come from the localization manager; this class does
        // not save them.
        return LocalizationManager.GetAllLanguages(true);
    }
    public string GetCurrentLanguage()
    {
        return LocalizationManager.CurrentLanguage;
    }
    public void ChangeLanguage(string language)
    {
        LocalizationManager.CurrentLanguage = language;
    }
    public void ChangeVibration(bool vibration)
    {
        _isVibration = vibration ? 1 : 0;
        OnVibration(vibration);
        SaveLoadHandler.Save("VibrationSetting", _isVibration);
    }
    public void ChangeControlType(int kind)
    {
        // The int maps straight onto ControlType: 0 is Relative and 1 is Touch.
        _controlType = (ControlType)kind;
        OnControlTypeChange(_controlType);
        SaveLoadHandler.Save("SettingControlType", _controlType);
    }
    public static event Action<int> OnMusicChanged = (a) => { };

    public void ChangeMusic(int value)
    {
        _music = value;
        OnMusicChanged(_music);
        SaveLoadHandler.Save("SettingMusic", _music);
    }

    public static event Action<int> OnSoundChanged = (a) => { };

    public void ChangeSound(int value)
    {
        _sound = value;
        OnSoundChanged(_sound);
        SaveLoadHandler.Save("SettingSound", _sound);
    }

    public static event Action<int> OnSensitiveChange = (a) => { };

    public void ChangeSensitive(int value)
    {
        _sensitive = value;
        OnSensitiveChange(_sensitive);
        SaveLoadHandler.Save("SettingSensitive", _sensitive);
    }
    
    public enum ControlType
    {
        Relative,
        Touch
    }

    public static event Action<ControlType> OnControlTypeChange = (a) => { };
}

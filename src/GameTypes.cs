using System;
using UnityEngine;

public enum play_state
{
    center,
    slowL,
    slowR,
    stopL,
    stopR
}

public enum play_line
{
    left,
    center,
    right
}

[Serializable]
public enum language
{
    korean = 0,
    english = 1
}

// GameManager.weather_check casts its roll straight to this enum, so the order matters; rolls 5
// and 6 stay unnamed.
public enum weather
{
    sunny,
    rainy_light,
    rainy_heavy,
    snow_light,
    snow_heavy
}

// Indexes MapManager's road pools; none comes first because a closed lane takes its filler from
// pool 0.
public enum mapRoad
{
    none,
    _C,
    _L,
    _R,
    _CL,
    _CR,
    _RL,
    _CRL,
    _DeadCRL,
    _DeadCR,
    _DeadCL,
    _Wood,
    _Wall
}

// Indexes GameData.m_itemList; coin comes first because item 0 gets the pool of 20.
public enum play_item
{
    coin,
    heartup,
    HPdownSlow,
    HPdown,
    NorTurbo,
    windPower,
    pigeon,
    pigeonpoo,
    weather,
    dead
}

public struct ObjectList
{
    public GameObject[] obj;
}

public struct triggerPattern
{
    public int patternSize;
    public play_item[] item;
    public float[] interval;
}

[Serializable]
public struct missionLevelCheck
{
    public bool[] success;
}

public struct missionData
{
    public int[] iGoals;
}

public struct Language_List
{
    public string[] play;
    public string[] tutorial;
}

[Serializable]
public class statsData
{
    public float[] stats;
    public float temp_f0;
    public float temp_f1;
    public float temp_f2;
    public float temp_f3;
}

[Serializable]
public class settingData
{
    public float MusicVolume;
    public float SounVolume;
    public float temp_f0;
    public float temp_f1;
    public int temp_i0;
    public int temp_i1;
}

[Serializable]
public class Player_GameData
{
    public bool tutorial;
    public bool CoinDouble;

    public int RecoverLevel;
    public int RecoverTimeLevel;
    public int HPdownLevel;
    public int TurboSpeedLevel;
    public int NorTurboTimeLevel;
    public int HaveMoney;

    public int Selected_Ch_number;

    public bool[] HaveCharacter;
    public bool[] HaveMap;

    public language Language;

    public settingData setdata;
    public statsData statsdata;

    public missionLevelCheck[] missionlevelCheck;
}

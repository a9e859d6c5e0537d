/*
 * Serializable data holders: three sprites for a wheel, then wheel config rows with chance strings
 * by id, colors as r, g, b, a integers, and broadcast entries.
 */
using System;

[Serializable]
public class Wheel
{
    public UISprite starsprite;
    public UISprite signsprite;
    public UISprite numsprite;
};

[Serializable]
public class BigWheelChanceConfig
{
    public int id;
    /// <summary>
    /// Starts as an empty string, not null, on a new instance.
    /// </summary>
    public string chances = "";
}

[Serializable]
public class BigWheelDengColorsConfig
{
    public int colorid;
    public int r;
    public int g;
    public int b;
    public int a;
}


[Serializable]
public class BigWheelBroadCastConfig
{
    public int id;
    public string desc = "";
    public string itemname = "";
    public int itemnum;
    public int chance;
    public int competition_version;
};

// Stand-in for NGUI: UIAtlas (a list of sprite names and sizes) and UISpriteData.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISpriteData
{
    public string name = "";
    public int width;
    public int height;
}

public class UIAtlas : ScriptableObject
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UISpriteData GetSprite(string name)
    {
        foreach (var sprite in spriteList)
        {
            if (sprite.name == name)
            {
                return sprite;
            }
        }
        return null;
    }
}

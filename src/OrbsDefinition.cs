/*
 * Holds the orb icon table and answers lookups by color and size pair. Each getter goes through
 * GetOrbIcon and falls back when no entry matches: a null sprite, a null texture or white. The
 * localized name is built from enum names alone and does not touch the table.
 */
using System;
using UnityEngine;

public partial class OrbsDefinition : ScriptableObject
{
    public ColorSizePair[] orbIcons;

    public Sprite GetSprite( OrbManager.OrbColor _color, OrbManager.OrbSize _size )
    {
        var icon = GetOrbIcon(_color, _size);
        if (icon != null)
        {
            return icon.sprite;
        }
        return null;
    }

    public Texture2D LoadPackTexture(OrbManager.OrbColor _color, OrbManager.OrbSize _size)
    {
        var icon = GetOrbIcon(_color, _size);
        if(icon != null)
        {
            return icon.LoadResourcePackTexture();
        }
        return null;
    }

    public string GetLocalizedName(OrbManager.OrbColor _color, OrbManager.OrbSize _size)
    {
        var colorKey = _color.ToString();
        var sizeKey = _size.ToString();
        var orbKey = "ORB";
        // Joins the names with underscores plus ORB, so color X and size Y give the key X_Y_ORB.
        var keyToken = string.Format("{0}_{1}_{2}", colorKey, sizeKey, orbKey);
        return RebornLocalization.Get(keyToken);
    }


    public Color GetRgbColor( OrbManager.OrbColor _color, OrbManager.OrbSize _size )
    {
        var icon = GetOrbIcon(_color, _size);
        if (icon != null)
        {
            return icon.rgbColor;
        }
        return Color.white;
    }

    private ColorSizePair GetOrbIcon(OrbManager.OrbColor _color, OrbManager.OrbSize _size)
    {
        ColorSizePair pair = null;
   
        ColorSizePair[] tmp = orbIcons;
        // The scan has no early exit, so if two entries share a pair the last one wins.
        for(int i=0; i<tmp.Length; ++i)
        {
            ColorSizePair item = tmp[i];
            if( item.color == _color && item.size == _size )
            {
                pair = item; 
            }
        }
        if (pair == null)
        {
            return null;
        }
        return pair;
    }

    [Serializable]
    public partial class ColorSizePair
    {
        public Sprite sprite;
        public Color rgbColor;
		public string pathToIconPackTexture;
		
		
		public Texture2D LoadResourcePackTexture()
		{
			// An empty or missing path returns null before Resources.Load is called, and a path
			// that loads nothing also yields null.
			if(string.IsNullOrEmpty(pathToIconPackTexture))
				return null;
				
			var tex = Resources.Load<Texture2D>(pathToIconPackTexture);
			if(tex == null)
				return null;
			
			return tex;
		}
    }
}

/*
 * Converts a banner's nine design choices to and from a base64 string of one byte per field, in
 * the order shape, pattern, icon, frame, then the five swatches. isEmpty marks a banner with no
 * data.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class ClanBanner
{
	public ClanBanner()
	{
	}

	public ClanBanner(string base64Str)
	{
		Setup(base64Str);
	}

	/// <summary>
	/// Each field is cast to byte unchecked, so a value such as 256 wraps to 0. An empty banner
	/// encodes as the empty string.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public string ToBase64()
	{
		if (this.isEmpty)
		{
			return string.Empty;
		}
		return ByteTool.BytesToBase64(new byte[]
		{
			(byte)this.shape,
			(byte)this.pattern,
			(byte)this.icon,
			(byte)this.frame,
			(byte)this.patternSwatch1,
			(byte)this.patternSwatch2,
			(byte)this.trimSwatch,
			(byte)this.iconSwatch1,
			(byte)this.iconSwatch2
		});
	}

	/// <summary>
	/// Null or empty input marks the banner empty. Data shorter than nine bytes leaves the fields
	/// and isEmpty unchanged, and bytes past the ninth are ignored.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void Setup(string base64Str)
	{
		if (string.IsNullOrEmpty(base64Str))
		{
			this.isEmpty = true;
			return;
		}
		byte[] array = ByteTool.Base64ToBytes(base64Str);
		if (array.Length >= 9)
		{
			this.shape = array[0];
			this.pattern = array[1];
			this.icon = array[2];
			this.frame = array[3];
			this.patternSwatch1 = array[4];
			this.patternSwatch2 = array[5];
			this.trimSwatch = array[6];
			this.iconSwatch1 = array[7];
			this.iconSwatch2 = array[8];
			this.isEmpty = false;
		}
	}

	/// <summary>
	/// Spreads swatch indexes down from 255: with 5 swatches, index 0 gives 255, index 1 gives 204,
	/// index 5 gives 0, and larger indexes clamp to 0.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static byte ConvertSwatchIndex(int swatchIndex, int swatchCount)
	{
		return (byte)Mathf.Clamp(255f - swatchIndex * (255f / swatchCount), 0f, 255f);
	}

	public int shape;

	public int pattern;

	public int icon;

	public int frame;

	public int patternSwatch1;

	public int patternSwatch2;

	public int trimSwatch;

	public int iconSwatch1;

	public int iconSwatch2;

	public bool isEmpty;
}

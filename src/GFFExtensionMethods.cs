using Settworks.Hexagons;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class GFFExtensionMethods
{
	/// <summary>The _length elements from _index on, as a new array.</summary>
	public static T[] SubArray<T>(this T[] _data, int _index, int _length)
	{
		T[] result = new T[_length];
		Array.Copy(_data, _index, result, 0, _length);
		return result;
	}

	/// <summary>Sets the graphic's colour alpha, keeping its colour.</summary>
	public static void Alpha(this UnityEngine.UI.Graphic _graphic, float _alpha)
	{
		Color color = _graphic.color;
		color.a = _alpha;
		_graphic.color = color;
	}

	public static void SetLocalPositionX(this Transform _transform, float _x)
	{
		Vector3 position = _transform.localPosition;
		position.x = _x;
		_transform.localPosition = position;
	}

	public static void SetLocalPositionY(this Transform _transform, float _y)
	{
		Vector3 position = _transform.localPosition;
		position.y = _y;
		_transform.localPosition = position;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static Vector3 Position3D(this HexCoord _hex)
	{
		// Hex x,y map onto the world x,z ground plane at height 0, so (1.5, 2) gives (1.5, 0, 2).
		Vector2 vector = _hex.Position();
		Vector3 result = new Vector3(vector.x, 0f, vector.y);
		return result;
	}


	[MethodImpl(MethodImplOptions.NoInlining)]
	public static DateTime FromUnixTime(this long unixTime)
	{
		// The input counts seconds, so 90 lands 90 seconds after the epoch, in UTC.
		var epoch = DateTimeKind.Utc;
		// Calculate UNIX epoch time
		var tempDate = new DateTime(1970, 1, 1, 0, 0, 0, epoch);
		// add the seconds past epoch
		var dateTimeUCT = tempDate.AddSeconds(unixTime);
		return dateTimeUCT;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static long ToUnixTime(this DateTime date)
	{
		// The result counts milliseconds, not seconds. Subtraction ignores Kind, so a local date
		// is read as if it were UTC.
		var epoch = DateTimeKind.Utc;
		// Calculate UNIX epoch time
		var tempDate = new DateTime(1970, 1, 1, 0, 0, 0, epoch);

		// convert that to milliseconds past epoch
		var intervalToEpoch = (date - tempDate).TotalMilliseconds;

		// rounds to the nearest millisecond.
		var unixTimeInMilliSeconds = Convert.ToInt64(intervalToEpoch);

		// Midpoints round to even, so 0.5 ms gives 0 and 1.5 ms gives 2.
		return unixTimeInMilliSeconds;
	}

	/// <summary>
	/// https://reference.gamesparks.com/explorer/class-Gs_Data.html#a48ee52af6d12a9324763c3499ab145c4
	/// Sometimes bad data comes into our 32-bit integer game
	/// this fall-back mechanism incorporates that bad data returns the fallback
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static int? GetIntSafe(this GameSparks.Core.GSData data, string key, int? fallback = 0)
	{
		if (data == null) return fallback;
		// check for bad inputs coming in
		var valAsFloat = data.GetFloat(key) ?? 0.0f;

		// NaN and infinities fail here and return the fallback. A null read counts as 0 and
		// passes.
		var isGood = !float.IsNaN(valAsFloat) && (valAsFloat >= int.MinValue && valAsFloat <= int.MaxValue);

		if (!isGood)
		{
			var stringMsg = string.Format("Bad GSData value detected for key {0}:{1}", key, valAsFloat);
			// With no online manager the log is skipped, but the fallback is still returned.
			if (GFFOnlineManager.Instance != null)
			{
				GFFOnlineManager.Instance.SendDebugLog(stringMsg);
			}

			return fallback;
		}
		else
		{
			return data.GetInt(key);
		}
	}

	/// <summary>
	/// https://reference.gamesparks.com/explorer/class-Gs_Data.html#a48ee52af6d12a9324763c3499ab145c4
	/// Sometimes bad data comes into our 32-bit integer game
	/// this fall-back mechanism incorporates that bad data returns the fallback
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static long? GetLongSafe(this GameSparks.Core.GSData data, string key, long? fallback = 0L)
	{
		if (data == null) return fallback;
		// check for bad inputs coming in
		var valAsFloat = data.GetFloat(key) ?? 0.0f;

		// These are the same checks as GetIntSafe, against the long range.
		var isGood = !float.IsNaN(valAsFloat) && (valAsFloat >= long.MinValue && valAsFloat <= long.MaxValue);

		if (!isGood)
		{
			var stringMsg = string.Format("Bad GSData value detected for key {0}:{1}", key, valAsFloat);
			if (GFFOnlineManager.Instance != null)
			{
				GFFOnlineManager.Instance.SendDebugLog(stringMsg);
			}

			return fallback;
		}
		else
		{
			return data.GetLong(key);
		}
	}

}

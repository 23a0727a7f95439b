/*
 * Shapes text containing Arabic characters so Unity's UI Text can show it right to left. The
 * string path passes the text straight to RtlFix. The Text path waits until the end of the frame
 * through a coroutine. It then strips tags of the form <...> and lays the text out with the
 * component's own generator. The explicit line breaks that come out of that layout are kept in the
 * text before shaping, so wrapping survives the reshaping. HasArabicGlyphs gates every entry
 * point, so text without Arabic characters is returned or left untouched.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public static class RebornLocalizationExt
{
	#region Arabic Support

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string ArabicFix(this string _text)
	{
		if (HasArabicGlyphs(_text))
			_text = RtlFix(_text);

		return _text;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void ArabicFix(this Text textComponent)
	{
		string _text = textComponent.text;
		if (HasArabicGlyphs(_text))
			CoroutineManager.Instance.StartCoroutine(textComponent.ArabicFixWaitForFrame(_text));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static IEnumerator ArabicFixWaitForFrame(this Text textComponent, string _text)
	{
		yield return new WaitForEndOfFrame();
		// Unity's overloaded equality makes a destroyed component compare equal to null, so a
		// component removed during the wait is skipped; the text written back is the one captured
		// before the wait.
		if (textComponent != null)
		{
			textComponent.text = ArabicFix(textComponent, _text);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string ArabicFix(this Text textComponent, string _text)
	{
		if (HasArabicGlyphs(_text))
		{
			StringBuilder builder = new StringBuilder(_text);
			MatchCollection matches;
			// Tags are stripped before layout so they do not count as visible characters when the
			// generator computes line breaks.
			ExtractRichText(builder, out matches);
			RTLFix(textComponent, builder);
			_text = builder.ToString();
		}

		return _text;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static void ExtractRichText(this StringBuilder builder, out MatchCollection matches)
	{
		string _text = builder.ToString();
		// The pattern is non-greedy, so in "<b>x</b>" it matches "<b>" and "</b>" separately
		// rather than the whole string.
		matches = Regex.Matches(_text, @"<.*?>");
		builder.Length = 0;
		builder.Append(Regex.Replace(_text, @"<.*?>", string.Empty));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static void ReturnRichText(this StringBuilder builder, MatchCollection matches)
	{
		string _text = builder.ToString();
		Regex regex = new Regex(Regex.Escape('�'.ToString()));
		string[] lines = Regex.Split(_text, "\r\n|\r|\n", RegexOptions.Multiline);
		bool pairOpen = false;
		builder.Length = 0;
		int matchIndex = 0, i;
		for (i = 0; i < lines.Length; i++)
		{
			MatchCollection occurences = Regex.Matches(lines[i], '�'.ToString(), RegexOptions.RightToLeft);
			if (matchIndex < matches.Count)
			{
				if (occurences.Count == 0)
				{
					if (pairOpen)
					{
						lines[i] = lines[i].Insert(lines[i].Length, matches[matchIndex + 1].Value);
						lines[i] = lines[i].Insert(0, matches[matchIndex].Value);
					}
				}
				else if (occurences.Count == 1)
				{
					if (pairOpen)
					{
						lines[i] = lines[i].Insert(lines[i].Length, matches[matchIndex + 1].Value);
						lines[i] = regex.Replace(lines[i], matches[matchIndex].Value, 1);
						pairOpen = false;
						matchIndex += 2;
					}
					else
					{
						lines[i] = regex.Replace(lines[i], matches[matchIndex + 1].Value, 1);
						lines[i] = lines[i].Insert(0, matches[matchIndex].Value);
						pairOpen = true;
					}
				}
				else if (occurences.Count == 2)
				{
					if (pairOpen)
					{
						lines[i] = lines[i].Insert(0, matches[matchIndex + 2].Value);
						lines[i] = regex.Replace(lines[i], matches[matchIndex + 3].Value, 1);
						lines[i] = regex.Replace(lines[i], matches[matchIndex].Value, 1);
						lines[i] = lines[i].Insert(lines[i].Length, matches[matchIndex + 1].Value);
					}
					else
					{
						lines[i] = regex.Replace(lines[i], matches[matchIndex].Value, 1);
						lines[i] = regex.Replace(lines[i], matches[matchIndex + 1].Value, 1);
					}

					matchIndex += 2;
				}
			}

			if (lines[i].Length > 0 && lines[i][lines[i].Length - 1] != '\n' && lines[i][lines[i].Length - 1] != '\r')
			{
				lines[i] += '\n';
			}

			builder.Append(lines[i]);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static void RTLFix(this Text textComponent, StringBuilder builder)
	{
		string _text = textComponent.RTLFix(builder.ToString());
		builder.Length = 0;
		builder.Append(_text);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static string RTLFix(this Text textComponent, string text)
	{
		// Layout uses the component's own settings and current rect size, so the breaks match what
		// the Text will display.
		textComponent.cachedTextGenerator.Populate(text, textComponent.GetGenerationSettings(textComponent.rectTransform.rect.size));
		List<UILineInfo> lines = textComponent.cachedTextGenerator.lines as List<UILineInfo>;
		// The null return reaches the StringBuilder overload, where appending null adds nothing
		// and the text ends up empty.
		if (lines == null)
		{
			return null;
		}

		string line = string.Empty;
		for (int i = 0; i < lines.Count; i++)
		{
			if (i < lines.Count - 1)
			{
				// Each line runs up to the next line's start index and gets a newline unless it
				// already ends in one. For example, "abcdef" wrapped at indexes 0 and 3 becomes
				// "abc\n" + "def".
				line += text.Substring(lines[i].startCharIdx, lines[i + 1].startCharIdx - lines[i].startCharIdx);
				if (line.Length > 0 && line[line.Length - 1] != '\n' && line[line.Length - 1] != '\r')
				{
					line += '\n';
				}
			}
			else
			{
				line += text.Substring(lines[i].startCharIdx);
			}
		}

		return RtlFix(line);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static string RtlFix(this string str)
	{
		StringBuilder builder = new StringBuilder(str);
		// Two characters are swapped before ArabicFixer shapes the string, and one shaped form is
		// swapped back afterwards.
		builder.Replace('ی', 'ﻱ');
		builder.Replace('ک', 'ﻙ');
		str = ArabicFixer.Fix(builder.ToString(), true, false);

		str = str.Replace('ﺃ', 'آ');
		return str;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static bool HasArabicGlyphs(this string text)
	{
		if (string.IsNullOrEmpty(text))
			return false;

		char[] charArray = text.ToCharArray();

		// Checks UTF-16 code units one at a time and stops at the first one in any of the four
		// ranges.
		for (int i = 0; i < charArray.Length; i++)
		{
			char ch = charArray[i];

			if (ch >= '\u0600' && ch <= '\u06FF')
				// Arabic  
				return true;
			else if (ch >= '\u0750' && ch <= '\u077F')
				// Arabic Supplement
				return true;
			else if (ch >= '\uFB50' && ch <= '\uFC3F')
				// Arabic Presentation Forms-A
				return true;
			else if (ch >= '\uFE70' && ch <= '\uFEFC')
				// Arabic Presentation Forms-B
				return true;
		}
		return false;
	}

	#endregion
}

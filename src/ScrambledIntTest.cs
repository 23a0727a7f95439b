/*
 * Test harness whose OnGUI draws three stacked buttons. Two of them round-trip a dictionary of
 * ScrambledInt values through GFFSerializator into m_serializedData and back. The third runs a
 * fixed arithmetic sequence on m_test and stores its plain value in m_mathResult. Deserialize
 * reads the string that Serialize stored, so Serialize has to run first.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

[ExecuteInEditMode]
public partial class ScrambledIntTest : MonoBehaviour
{
	void OnGUI()
	{
		int previousFontSize = GUI.skin.button.fontSize;
		// The font scales with screen width: 18 at 1024 pixels wide, so a 2048-wide screen gives
		// 36.
		GUI.skin.button.fontSize = Mathf.RoundToInt(18f * Screen.width * 1f / 1024f);
		float screenWidth = Screen.width;
		Rect buttonRect = new Rect(screenWidth * 0.01f, screenWidth * 0.01f, screenWidth * 0.17f, screenWidth * 0.04f);

		buttonRect.y += buttonRect.height + 10f;
	    if (GUI.Button(buttonRect, "Serialize"))
	    {
	        Serialize();
	    }
		buttonRect.y += buttonRect.height;
	    if (GUI.Button(buttonRect, "Deserialize"))
	    {
	        Deserialize();
	    }
		buttonRect.y += buttonRect.height;
		if (GUI.Button(buttonRect, "Maths"))
		{
			Maths();
		}

		// GUI.skin is shared by all GUI code, so the size is restored after these buttons are
		// drawn.
		GUI.skin.button.fontSize = previousFontSize;
	}


	public void Serialize()
	{
		Dictionary<string, ScrambledInt> d = new Dictionary<string, ScrambledInt>();
		d.Add("SomeKey", new ScrambledInt(10));
		d.Add("OtherKey", new ScrambledInt(1));

		m_serializedData = GFFSerializator<Dictionary<string, ScrambledInt>>.Serialize(d, null);
	}

	public void Deserialize()
	{
		Dictionary<string, ScrambledInt> d = GFFSerializator<Dictionary<string, ScrambledInt>>.Deserialize(m_serializedData, null);
	}

	public void Maths()
	{
		// Starting from 10, adding 2 gives 12 and subtracting 5 gives 7, which passes the >= 2
		// check, so the division always runs.
		m_test.Assign(10);
		m_test.Add(2);
		m_test.Subtract(5);
		if (m_test >= 2)
		{
			m_test.DivideBy(3);
		}
		m_mathResult = m_test.GetUnsafeValue();
	}
}

/*
 * Draws a test panel of buttons that roll the DependentRandom singleton. Single-roll buttons pass
 * moveToNextState true, and batch buttons roll _rollCount times with false and then call Serialize
 * once. The text on the right is Unity's log output. OnEnable hooks HandleLog into
 * logMessageReceived, which appends each message to _labelText until the clear button empties it.
 * CompareRandomSystem measures the longest run of repeated outcomes from DependentRandom and from
 * UnityEngine.Random at the same chance.
 */
using DRAVOLIN;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class Example : MonoBehaviour
{
	[MethodImpl( MethodImplOptions.NoInlining )]
	private void OnGUI()
	{
		if ( GUI.Button( new Rect( 10f, 210f, 300f, 100f ), "critical strike 45%" ) )
		{
			Singleton<DependentRandom>.instance.IsProcked( "critical_strike", 0.45f, moveToNextState: true );
		}
		if ( GUI.Button( new Rect( 10f, 310f, 300f, 100f ), "critical strike 45%\n(" + _rollCount + " rolls)" ) )
		{
			int procCount = 0;
			for ( int roll = 0; roll < _rollCount; roll++ )
			{
				if ( Singleton<DependentRandom>.instance.IsProcked( "critical_strike", 0.45f, moveToNextState: false ) )
				{
					procCount++;
				}
			}
			Singleton<DependentRandom>.instance.Serialize();
		}
		if ( GUI.Button( new Rect( 10f, 410f, 300f, 100f ), "open chest\n1 item from 3\ndrop chances\n[20%, 30%, 50%]" ) )
		{
			int item = Singleton<DependentRandom>.instance.WhatProcked( "open_simple_chest", _itemChances, moveToNextState: true );
		}
		if ( GUI.Button( new Rect( 10f, 510f, 300f, 100f ), "1 from 3\n[20%, 30%, 50%]\n(" + _rollCount + " rolls)" ) )
		{
			// There is one slot per drop chance named on the button, and WhatProcked's result is
			// used directly as an index, so it must be 0, 1 or 2.
			int[] tally = new int[3];
			for ( int i = 0; i < _rollCount; i++ )
			{
				int itemIndex = Singleton<DependentRandom>.instance.WhatProcked( "open_simple_chest", _itemChances, moveToNextState: false );
				tally[itemIndex]++;
			}
			Singleton<DependentRandom>.instance.Serialize();
		}
		if ( GUI.Button( new Rect( 10f, 10f, 300f, 100f ), "compare with unity random on 10%" ) )
		{
			CompareRandomSystem( 0.1f );
		}
		if ( GUI.Button( new Rect( 10f, 110f, 300f, 100f ), "compare with unity random on 30%" ) )
		{
			CompareRandomSystem( 0.3f );
		}
		if ( GUI.Button( new Rect( 10f, 660f, 300f, 100f ), "clear log" ) )
		{
			_labelText = string.Empty;
		}
		GUI.Label( new Rect( 360f, 10f, 500f, 1000f ), _labelText );
	}

	[MethodImpl( MethodImplOptions.NoInlining )]
	private void OnEnable()
	{
		// This is paired with the removal in OnDisable. Removal matches a delegate by target and
		// method, so a new delegate instance still unsubscribes.
		Application.logMessageReceived += new Application.LogCallback( HandleLog );
	}

	[MethodImpl( MethodImplOptions.NoInlining )]
	private void OnDisable()
	{
		Application.logMessageReceived -= new Application.LogCallback( HandleLog );
	}

	[MethodImpl( MethodImplOptions.NoInlining )]
	private void HandleLog(string logString, string stackTrace, LogType type)
	{
		// Only the message text is kept, each on its own line, and the stack trace and log type
		// are dropped.
		_labelText += "\n";
		_labelText += logString;
	}

	[MethodImpl( MethodImplOptions.NoInlining )]
	private void CompareRandomSystem(float _procChance)
	{
		int unityMaxStreak = 0;
		int dependentMaxStreak = 0;
		int maxStreak = 0;
		int streak = 0;
		bool lastResult = false;
		bool result = false;
		for ( int roll = 0; roll < _rollCount; roll++ )
		{
			// The key includes the chance, so each tested chance keeps separate state under
			// DependentRandom.
			result = Singleton<DependentRandom>.instance.IsProcked( "stun_stike" + _procChance, _procChance, moveToNextState: false );
			// The streak counts repeats after the first result of a run. Because lastResult starts
			// false, the sequence F,F,T gives a streak of 2 when T arrives.
			if ( result == lastResult )
			{
				streak++;
				continue;
			}
			lastResult = result;
			if ( streak > maxStreak )
			{
				maxStreak = streak;
			}
			streak = 0;
		}
		Singleton<DependentRandom>.instance.Serialize();
		dependentMaxStreak = maxStreak;
		// All counters are reset so the UnityEngine.Random pass starts under the same conditions
		// as the first pass.
		maxStreak = 0;
		streak = 0;
		lastResult = false;
		result = false;
		for ( int roll = 0; roll < _rollCount; roll++ )
		{
			// This is true with probability of about 1 minus the chance. Since runs of either
			// value count, the swap only affects the opening run, which is measured against the
			// starting false.
			result = UnityEngine.Random.value > _procChance;
			if ( result == lastResult )
			{
				streak++;
				continue;
			}
			lastResult = result;
			if ( streak > maxStreak )
			{
				maxStreak = streak;
			}
			streak = 0;
		}
		unityMaxStreak = maxStreak;
	}
}

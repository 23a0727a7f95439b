/*
 * Converts a fractional chance into a value read from a fixed lookup table. The static constructor
 * fills the table with percentage keys from 0 to 100 in half-point steps, with values running from
 * 0 at key 0 to 1 at key 100. GetDeltaData scales the chance by 100 and snaps it to the nearest
 * multiple of the step through GetNearestValue and RoundToStep. It then reads the table at that
 * key. A snapped key outside the table, such as from a negative chance or one above 1, yields 0
 * rather than an exception. Both static fields are set once in the static constructor and are only
 * read after that.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = System.Object;
using Debug = System.Diagnostics.Debug;

namespace DRAVOLIN
{
	/// <summary>
	/// Holds only static members, so instances carry no state and every caller shares the same
	/// table.
	/// </summary>
	public class DeltaDataProvider
	{
		/// <summary>
		/// Runs once before the first use of the class, so the step and the table are ready before
		/// any lookup. Keys must stay exact multiples of _deltaStep, because the dictionary
		/// compares float keys for exact equality.
		/// </summary>
		static DeltaDataProvider()
		{
			// The same step spaces the table keys and snaps the inputs. Changing it without
			// regenerating the keys would make most lookups miss and return 0.
			_deltaStep = 0.5f;
			// Holds 201 entries, 0 to 100 in 0.5 steps. Every such key is exactly representable as
			// a float, so a key rebuilt by RoundToStep matches its entry bit for bit.
			Dictionary<float, float> dictionary = new Dictionary<float, float>();
			dictionary.Add(0f, 0f);
			dictionary.Add(0.5f, 0.00003f);
			dictionary.Add(1f, 0.00014f);
			dictionary.Add(1.5f, 0.00031f);
			dictionary.Add(2f, 0.0005599999f);
			dictionary.Add(2.5f, 0.0009000005f);
			dictionary.Add(3f, 0.001289999f);
			dictionary.Add(3.5f, 0.001749997f);
			dictionary.Add(4f, 0.00234f);
			dictionary.Add(4.5f, 0.002900004f);
			dictionary.Add(5f, 0.00365001f);
			dictionary.Add(5.5f, 0.004390015f);
			dictionary.Add(6f, 0.005140021f);
			dictionary.Add(6.5f, 0.006130029f);
			dictionary.Add(7f, 0.007080036f);
			dictionary.Add(7.5f, 0.007950036f);
			dictionary.Add(8f, 0.009229986f);
			dictionary.Add(8.5f, 0.01039994f);
			dictionary.Add(9f, 0.0114599f);
			dictionary.Add(9.5f, 0.01299984f);
			dictionary.Add(10f, 0.01422979f);
			dictionary.Add(10.5f, 0.01563974f);
			dictionary.Add(11f, 0.01727983f);
			dictionary.Add(11.5f, 0.01888991f);
			dictionary.Add(12f, 0.02037999f);
			dictionary.Add(12.5f, 0.02219009f);
			dictionary.Add(13f, 0.02403019f);
			dictionary.Add(13.5f, 0.02570028f);
			dictionary.Add(14f, 0.02725037f);
			dictionary.Add(14.5f, 0.02959049f);
			dictionary.Add(15f, 0.03147055f);
			dictionary.Add(15.5f, 0.03330031f);
			dictionary.Add(16f, 0.03563f);
			dictionary.Add(16.5f, 0.03780971f);
			dictionary.Add(17f, 0.03984945f);
			dictionary.Add(17.5f, 0.04231912f);
			dictionary.Add(18f, 0.04456882f);
			dictionary.Add(18.5f, 0.04723847f);
			dictionary.Add(19f, 0.04952817f);
			dictionary.Add(19.5f, 0.05164789f);
			dictionary.Add(20f, 0.05418755f);
			dictionary.Add(20.5f, 0.05714716f);
			dictionary.Add(21f, 0.05993679f);
			dictionary.Add(21.5f, 0.06222649f);
			dictionary.Add(22f, 0.06460617f);
			dictionary.Add(22.5f, 0.06828569f);
			dictionary.Add(23f, 0.07089534f);
			dictionary.Add(23.5f, 0.07432489f);
			dictionary.Add(24f, 0.0772645f);
			dictionary.Add(24.5f, 0.07985416f);
			dictionary.Add(25f, 0.08325371f);
			dictionary.Add(25.5f, 0.08653328f);
			dictionary.Add(26f, 0.08957288f);
			dictionary.Add(26.5f, 0.09328239f);
			dictionary.Add(27f, 0.09633198f);
			dictionary.Add(27.5f, 0.09970154f);
			dictionary.Add(28f, 0.1029011f);
			dictionary.Add(28.5f, 0.1064306f);
			dictionary.Add(29f, 0.1104001f);
			dictionary.Add(29.5f, 0.1135997f);
			dictionary.Add(30f, 0.1169393f);
			dictionary.Add(30.5f, 0.1205688f);
			dictionary.Add(31f, 0.1246882f);
			dictionary.Add(31.5f, 0.1283378f);
			dictionary.Add(32f, 0.1317773f);
			dictionary.Add(32.5f, 0.1362467f);
			dictionary.Add(33f, 0.1397562f);
			dictionary.Add(33.5f, 0.1436957f);
			dictionary.Add(34f, 0.1474852f);
			dictionary.Add(34.5f, 0.1521146f);
			dictionary.Add(35f, 0.1557241f);
			dictionary.Add(35.5f, 0.1595536f);
			dictionary.Add(36f, 0.1637531f);
			dictionary.Add(36.5f, 0.1682325f);
			dictionary.Add(37f, 0.1730019f);
			dictionary.Add(37.5f, 0.1767414f);
			dictionary.Add(38f, 0.1809308f);
			dictionary.Add(38.5f, 0.1853102f);
			dictionary.Add(39f, 0.1895797f);
			dictionary.Add(39.5f, 0.1951189f);
			dictionary.Add(40f, 0.1991684f);
			dictionary.Add(40.5f, 0.2035478f);
			dictionary.Add(41f, 0.2076373f);
			dictionary.Add(41.5f, 0.2134765f);
			dictionary.Add(42f, 0.2181059f);
			dictionary.Add(42.5f, 0.2225453f);
			dictionary.Add(43f, 0.2275846f);
			dictionary.Add(43.5f, 0.232204f);
			dictionary.Add(44f, 0.2369934f);
			dictionary.Add(44.5f, 0.2418728f);
			dictionary.Add(45f, 0.2465421f);
			dictionary.Add(45.5f, 0.2512634f);
			dictionary.Add(46f, 0.2557495f);
			dictionary.Add(46.5f, 0.2625587f);
			dictionary.Add(47f, 0.2673352f);
			dictionary.Add(47.5f, 0.2731531f);
			dictionary.Add(48f, 0.2772887f);
			dictionary.Add(48.5f, 0.2832268f);
			dictionary.Add(49f, 0.288584f);
			dictionary.Add(49.5f, 0.2942517f);
			dictionary.Add(50f, 0.2990682f);
			dictionary.Add(50.5f, 0.304806f);
			dictionary.Add(51f, 0.3093522f);
			dictionary.Add(51.5f, 0.3142588f);
			dictionary.Add(52f, 0.3201368f);
			dictionary.Add(52.5f, 0.3243425f);
			dictionary.Add(53f, 0.330571f);
			dictionary.Add(53.5f, 0.3367193f);
			dictionary.Add(54f, 0.3434184f);
			dictionary.Add(54.5f, 0.3491462f);
			dictionary.Add(55f, 0.3568766f);
			dictionary.Add(55.5f, 0.3622639f);
			dictionary.Add(56f, 0.3695839f);
			dictionary.Add(56.5f, 0.3759725f);
			dictionary.Add(57f, 0.3826216f);
			dictionary.Add(57.5f, 0.3880689f);
			dictionary.Add(58f, 0.394758f);
			dictionary.Add(58.5f, 0.4007962f);
			dictionary.Add(59f, 0.4066241f);
			dictionary.Add(59.5f, 0.4135235f);
			dictionary.Add(60f, 0.4189709f);
			dictionary.Add(60.5f, 0.4254897f);
			dictionary.Add(61f, 0.4314978f);
			dictionary.Add(61.5f, 0.4371655f);
			dictionary.Add(62f, 0.4429934f);
			dictionary.Add(62.5f, 0.4488313f);
			dictionary.Add(63f, 0.4548195f);
			dictionary.Add(63.5f, 0.4603069f);
			dictionary.Add(64f, 0.4664853f);
			dictionary.Add(64.5f, 0.4723833f);
			dictionary.Add(65f, 0.4779609f);
			dictionary.Add(65.5f, 0.4838288f);
			dictionary.Add(66f, 0.4890359f);
			dictionary.Add(66.5f, 0.4955747f);
			dictionary.Add(67f, 0.500211f);
			dictionary.Add(67.5f, 0.5104048f);
			dictionary.Add(68f, 0.5236528f);
			dictionary.Add(68.5f, 0.5334361f);
			dictionary.Add(69f, 0.5450318f);
			dictionary.Add(69.5f, 0.5557163f);
			dictionary.Add(70f, 0.5649388f);
			dictionary.Add(70.5f, 0.5745018f);
			dictionary.Add(71f, 0.5844052f);
			dictionary.Add(71.5f, 0.5956705f);
			dictionary.Add(72f, 0.6048129f);
			dictionary.Add(72.5f, 0.6143458f);
			dictionary.Add(73f, 0.6238687f);
			dictionary.Add(73.5f, 0.6332214f);
			dictionary.Add(74f, 0.6429245f);
			dictionary.Add(74.5f, 0.648402f);
			dictionary.Add(75f, 0.6611092f);
			dictionary.Add(75.5f, 0.66908f);
			dictionary.Add(76f, 0.6797044f);
			dictionary.Add(76.5f, 0.6884363f);
			dictionary.Add(77f, 0.696347f);
			dictionary.Add(77.5f, 0.7036068f);
			dictionary.Add(78f, 0.7129695f);
			dictionary.Add(78.5f, 0.721441f);
			dictionary.Add(79f, 0.7286508f);
			dictionary.Add(79.5f, 0.7368219f);
			dictionary.Add(80f, 0.7452133f);
			dictionary.Add(80.5f, 0.752423f);
			dictionary.Add(81f, 0.7591622f);
			dictionary.Add(81.5f, 0.7680843f);
			dictionary.Add(82f, 0.7751539f);
			dictionary.Add(82.5f, 0.7829645f);
			dictionary.Add(83f, 0.7889326f);
			dictionary.Add(83.5f, 0.7983654f);
			dictionary.Add(84f, 0.804764f);
			dictionary.Add(84.5f, 0.8130953f);
			dictionary.Add(85f, 0.8192837f);
			dictionary.Add(85.5f, 0.8267138f);
			dictionary.Add(86f, 0.8324816f);
			dictionary.Add(86.5f, 0.8393109f);
			dictionary.Add(87f, 0.8465908f);
			dictionary.Add(87.5f, 0.8527391f);
			dictionary.Add(88f, 0.8599088f);
			dictionary.Add(88.5f, 0.865977f);
			dictionary.Add(89f, 0.8728964f);
			dictionary.Add(89.5f, 0.8781235f);
			dictionary.Add(90f, 0.8855937f);
			dictionary.Add(90.5f, 0.8916318f);
			dictionary.Add(91f, 0.8975899f);
			dictionary.Add(91.5f, 0.9043291f);
			dictionary.Add(92f, 0.9100368f);
			dictionary.Add(92.5f, 0.9157746f);
			dictionary.Add(93f, 0.9209716f);
			dictionary.Add(93.5f, 0.9276206f);
			dictionary.Add(94f, 0.9326475f);
			dictionary.Add(94.5f, 0.938936f);
			dictionary.Add(95f, 0.9445837f);
			dictionary.Add(95.5f, 0.9504416f);
			dictionary.Add(96f, 0.9563997f);
			dictionary.Add(96.5f, 0.9614666f);
			dictionary.Add(97f, 0.9667237f);
			dictionary.Add(97.5f, 0.9722211f);
			dictionary.Add(98f, 0.9776485f);
			dictionary.Add(98.5f, 0.9829557f);
			dictionary.Add(99f, 0.9884632f);
			dictionary.Add(99.5f, 0.9931595f);
			// The last key. A chance that snaps above 100 finds no entry, and GetDeltaData returns
			// 0 for it rather than clamping to this value.
			dictionary.Add(100f, 1f);
			// The field is published only after all entries are added, so it never refers to a
			// partly filled table.
			_deltaDataMap = dictionary;
		}
		
		/// <summary>
		/// Expects chance as a fraction, not a percentage. For example, 0.123 becomes 12.3, snaps
		/// to 12.5 and returns 0.02219009. Passing 50 instead would produce key 5000, miss the
		/// table and return 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public static float GetDeltaData(float chance)
        {
            // Stays 0 whenever the snapped key has no entry, which is how out-of-range input ends
            // up as 0.
            float res = 0f;

            // An exact zero returns 0 without rounding. Tiny nonzero chances that snap to key 0
            // reach the same 0 through the table.
            if (chance != 0)
            {
	            // The result is a percentage key such as 12.5, not the original fraction.
	            float val = GetNearestValue(chance);
	            // This guard stops an exception from the indexer when the key falls outside 0 to
	            // 100.
	            if (_deltaDataMap.ContainsKey(val))
	            {
		            res = _deltaDataMap[val];
	            }
            }
            else
            {
	            return 0f;
            }

            // This is either the table value or the default 0 when the key had no entry.
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static float GetNearestValue(float val)
        {
            // Passes the table's own step, so the result always lands on the key grid when the
            // input lies between 0 and 1.
            return RoundToStep(val, _deltaStep);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static float RoundToStep(float val, float step)
        {
	        // Multiplies by 100 to get a percentage, divides by the step to count half-points,
	        // rounds to a whole count and multiplies back. For example, 0.734 gives 73.4, then
	        // 146.8, which rounds to 147 and returns 73.5. Mathf.RoundToInt sends exact .5 ties to
	        // the even integer.
	        return Mathf.RoundToInt((val * 100)/step) * step;
        }

        #region private fields
		/// <summary>
		/// Spacing between table keys, in percentage points; set to 0.5 by the static constructor.
		/// </summary>
		private static float _deltaStep;
		/// <summary>
		/// Maps percentage keys to their values. It is assigned only by the static constructor.
		/// </summary>
		private static Dictionary<float, float> _deltaDataMap;
        #endregion
	}

}

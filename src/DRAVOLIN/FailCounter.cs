/*
 * Keeps, per string key, an array of counters recording how many updates in a row each slot has
 * gone unchosen, and saves the whole table to PlayerPrefs as one string. Callers first get an
 * array of the wanted length with GetFailData, then call UpdateFailData with the chosen slot.
 * Serialize writes the table as key=count;count entries joined by '/', and Restore reads it back
 * when the singleton base reports the instance created.
 */
using System.Collections.Generic;
using UnityEngine;
using DRAVOLIN;
using System.Text;
using System.Runtime.CompilerServices;

namespace DRAVOLIN
{
	public partial class FailCounter : Singleton<FailCounter>
	{
		/// <summary>PlayerPrefs key the counters are kept under.</summary>
		private const string _serializeKey = "FailCounter";

		/// <summary>
		/// Maps each key to its counter array; Restore swaps in a fresh dictionary before loading.
		/// </summary>
		private Dictionary<string, int[]> _failData = new Dictionary<string, int[]>();

		#region PRIVATE_METHODS

		/// <summary>Forgets every key's misses: the draws go on as from new.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Clear()
		{
			_failData.Clear();
		}

		/// <summary>
		/// Allocates a zeroed array and stores it under key, overwriting any array already there.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public int[] CreateFailData(string key, int length)
        {
            int[] result = new int[length];
            for (int i = 0; i < length; i++)
            {
                result[i] = 0;
            }

            _failData[key] = result;
            return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int[] GetFailData(string key, int length)
        {
            int[] result = default;
            if (_failData.ContainsKey(key))
            {
                result = _failData[key];
                // A stored array of another length is replaced by a zeroed one, so that key's
                // earlier counts are lost.
                if (result.Length != length)
                {
                    result = CreateFailData(key, length);
                }
            }
            else
            {
                result = CreateFailData(key, length);
            }

            return result;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateFailData(string key, int procId)
        {
            // The indexer throws for a key never created, so GetFailData or CreateFailData must
            // run first. Example: [1,0,3] with procId 1 becomes [2,0,4]; a procId outside the
            // range increments every slot.
            int[] data = _failData[key];
            for (int i = 0; i < data.Length; i++)
            {
                if (i == procId)
                {
                    data[i] = 0;
                }
                else
                {
                    data[i]++;
                }
            }

            _failData[key] = data;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Serialize()
        {
            if (_failData == null)
            {
                return;
            }

            string data = string.Empty;
            foreach (string key in _failData.Keys)
            {
                data = data + key + "=" + FailDataToStr(_failData[key]) + "/";
            }

            // Drops the trailing '/', with Max keeping the length at zero for an empty table.
            // Example: a key "a" holding [0,2] is saved as "a=0;2".
            data = data.Substring(0, Mathf.Max(data.Length - 1, 0));
            PlayerPrefs.SetString(_serializeKey, data);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SingletonInstanceCreated()
        {
			Restore();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Restore()
        {
            _failData = new Dictionary<string, int[]>();
            if (!PlayerPrefs.HasKey(_serializeKey))
            {
                return;
            }

            string data = PlayerPrefs.GetString(_serializeKey);
            // Empty pieces, such as those from an empty stored string, are skipped below.
            string[] entries = data.Split('/');
            for (int i = 0; i < entries.Length; i++)
            {
                if (string.IsNullOrEmpty(entries[i]))
                {
                    continue;
                }

                string[] pair = entries[i].Split('=');
                // Keys and counts must contain no '/', '=' or ';', or entries will not split back
                // as they were written.
                _failData[pair[0]] = StrToFailData(pair[1]);
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private int[] StrToFailData(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                // An empty count string restores as an empty array, which GetFailData later
                // replaces with one of the requested length.
                return new int[0];
            }

            string[] parts = data.Split(';');
            int[] result = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                // A non-numeric or empty count throws.
                result[i] = int.Parse(parts[i]);
            }

            return result;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string FailDataToStr(int[] data)
        {
            string result = string.Empty;
            for (int i = 0; i < data.Length; i++)
            {
                result += data[i].ToString();
                if (i < data.Length - 1)
                {
                    result += ";";
                }
            }

            return result;
        }

		#endregion // PRIVATE_METHODS
	}
}

using System;
using UnityEngine;
using System.Runtime.CompilerServices;

public partial class FighterData
{
    #region Level data class
    [Serializable]
    public class LevelData
    {
        /// <summary>
        /// Overall level from the start of the curve, independent of rank. Rank and lvl are kept
        /// next to it and are not derived from it here.
        /// </summary>
        public int metaLvl; // Value independent from relative rank and level. E.g value 5 means this fighter is level 5 (6)
        public int lvl; // Relative to current rank (starting in 0). E.g value 1 means this fighter is level 2 (3) in his current rank (1)
        public int rank; // Rank starting in 0

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LevelData()
		{
			
		}

    }

    #endregion
}

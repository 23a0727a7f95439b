/*
 * Looks up travel distance by zero-based level, or by the current level minus one, returning 0
 * when out of range.
 */
using UnityEngine;

public partial class Caravan : Building {

    #region Functions

    public int GetTravelDistance(int _level)
	{
		if( _level >= travelDistanceLevels.Length || _level < 0 )
			return 0;
		
		return travelDistanceLevels[ _level ];
	}

	public int GetTravelDistance()
	{
		return this.GetTravelDistance( GetLevel() - 1 );
	}
			
	#endregion
}

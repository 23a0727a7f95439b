/*
 * A serializable round: a special-round flag plus its prize list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SpinRound
{
	public bool isSpecialRound;

	public List<SpinPrize> prizes;
}

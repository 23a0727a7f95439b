/*
 * A Unity asset listing spin rounds, each with its own prizes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpinConfigurator : ScriptableObject
{
	public List<SpinRound> rounds;
}

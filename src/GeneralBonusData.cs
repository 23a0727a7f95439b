/*
 * Describes one bonus as a type, a reason and a float value.
 */
using UnityEngine;

public class GeneralBonusData
{
    public BonusTypes bonusType;
    public GeneralBonusReason bonusReason;
    public float bonusValue;
}

/*
 * Fills a division badge with a sprite from the league's division info and a Roman numeral
 * counting divisions above a fixed limit. It also builds the localized division name with that
 * numeral appended. Initialize checks both text fields for null, so a badge can lack a numeral or
 * a name label.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class DivisionLogo : MonoBehaviour
{
    /// <summary>
    /// Divisions up to this value show no numeral; division 9 shows II, being two past it.
    /// </summary>
    static int divisionLimitToChangeLogo = 7;

    public void Initialize(LeagueEvent _league, int _division)
    {
        if (_division > divisionLimitToChangeLogo && divisionNumber != null)
        {
            divisionNumber.gameObject.SetActive(true);
            divisionNumber.text =  ToRoman(_division - divisionLimitToChangeLogo);
        }

        else if(divisionNumber != null)
        {
            divisionNumber.gameObject.SetActive(false);
        }

        if (divisionName != null)
        {
            SetDivisionName(_division, _league);
        }

        divisonLogo.sprite = _league.GetDivisionInfoAtIndex(_division).divisionSmallIcon;
    }

    public void Initialize(Sprite _iconImage)
    {
        divisonLogo.sprite = _iconImage;
        divisionNumber.gameObject.SetActive(false);
    }

    public void InitializeBigIcon(LeagueEvent _league, int _division)
    {
        if (_division > divisionLimitToChangeLogo && divisionNumber != null)
        {
            divisionNumber.gameObject.SetActive(true);
            divisionNumber.text = ToRoman(_division - divisionLimitToChangeLogo);
        }

        divisonLogo.sprite = _league.GetDivisionInfoAtIndex(_division).GetDivisionBigIcon();
    }

    /// <summary>
    /// Recursive greedy conversion that takes the largest value fitting at each step: 14 gives X +
    /// ToRoman(4) = XIV. Zero or negative input returns an empty string.
    /// </summary>
    public string ToRoman(int number)
    {
        if (number < 1) return string.Empty;
        if (number >= 1000) return "M" + ToRoman(number - 1000);
        if (number >= 900) return "CM" + ToRoman(number - 900);
        if (number >= 500) return "D" + ToRoman(number - 500);
        if (number >= 400) return "CD" + ToRoman(number - 400);
        if (number >= 100) return "C" + ToRoman(number - 100);
        if (number >= 90) return "XC" + ToRoman(number - 90);
        if (number >= 50) return "L" + ToRoman(number - 50);
        if (number >= 40) return "XL" + ToRoman(number - 40);
        if (number >= 10) return "X" + ToRoman(number - 10);
        if (number >= 9) return "IX" + ToRoman(number - 9);
        if (number >= 5) return "V" + ToRoman(number - 5);
        if (number >= 4) return "IV" + ToRoman(number - 4);
        if (number >= 1) return "I" + ToRoman(number - 1);
        return string.Empty;
    }

    public void SetDivisionName(int _division, LeagueEvent _league)
    {
        divisionName.text = GetDivisionName(_division, _league);
    }

    /// <summary>
    /// For divisions at or below 7 the numeral part is empty, so the name is followed only by a
    /// space.
    /// </summary>
    public string GetDivisionName(int _division, LeagueEvent _league)
    {
        return RebornLocalization.Get(_league.GetDivisionInfoAtIndex(_division).divisionNameKey) + " " + ToRoman(_division - divisionLimitToChangeLogo);
    }

}

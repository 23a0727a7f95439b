/*
 * A calendar cell that shows a date and can change the tint of its background image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class EventCalendarDayComponent : MonoBehaviour 
{
	public Text MonthText;
	public Text Day;
	public Text WeekDay;
	public Image dayImage;

	public void ConfigureDay(DateTime _day)
	{
		// The month is written as a number, so March shows as "3".
		MonthText.text = _day.Month.ToString();
		Day.text = _day.Day.ToString();
		WeekDay.text = _day.DayOfWeek.ToString();
	}

	public void SetColor(Color _color)
	{
		dayImage.color = _color;	
	}
}

/*
 * Serializable ban record: flag, type, reason, minutes, start and remaining time.
 */
using System;

[Serializable]
public class BanInfo
{
  public bool banned;
  public BanType banType;
  public BanReason banReason;
  public int banMinutes;
  public DateTime banStart;
  public TimeSpan remainingTime;
}

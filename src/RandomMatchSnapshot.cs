/*
 * Match snapshot with a path id, a city id and an optional end date. It checks whether it belongs
 * to a given path, city and difficulty, and whether it is older than 30 days or past its end date.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RandomMatchSnapshot : MatchSnapshot
{
    public string pathTransformId;
    public string cityTransformId;
    public DateTime? endDate = null;

    public bool MatchWithPath(string _pathId, Transform _city, MatchDifficulties _difficulty)
    {
        bool foundPath = _pathId == this.pathTransformId;
        // The city is matched by its Transform name, so _city must not be null.
        bool foundCity = _city.name == this.cityTransformId;
        bool matchDifficulty = this.difficulty == _difficulty;

        return foundPath && foundCity && matchDifficulty;
    }

    public bool HasEndDate()
    {
        return this.endDate != null;
    }

    public bool IsTooOld(DateTime _dateTimeNow)
    {
        double daysElapsed = (_dateTimeNow - date).TotalDays;
        // date comes from the base snapshot, and any gap over 30 days, fractions included, counts
        // as too old.
        return daysElapsed > 30;
    }

    public bool HasExpired(DateTime _dateTimeNow)
    {
        // A snapshot with no end date never expires.
        if (!HasEndDate())
            return false;

        DateTime? theDateTime = this.endDate;
        return theDateTime != null && _dateTimeNow > theDateTime.GetValueOrDefault();
    }

    public DateTime? GetEndDate()
    {
        return this.endDate;
    }
}

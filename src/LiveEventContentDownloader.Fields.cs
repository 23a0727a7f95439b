using System;

public partial class LiveEventContentDownloader
{
    /// <summary>
    /// Reads the end date written after the single '#' of an engagement name, "name#yyyy-MM-dd" or
    /// "name#yyyy-MM-dd HH:mm:ss", the form ShopOffersManager reads an offer's expiry from.
    /// </summary>
    private bool GetEventEndDate(string _engagementName, out DateTime _endDate)
    {
        _endDate = default(DateTime);
        string[] parts = _engagementName.Split('#');
        if (parts.Length != 2)
            return false;

        string[] formats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" };
        return DateTime.TryParseExact(parts[1].Trim(), formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _endDate);
    }
}

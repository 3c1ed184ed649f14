/// <summary>
/// Formats a number of seconds for timers; fractions of a second are dropped.
/// </summary>
public static class TimeHelper
{
    /// <summary>3725 seconds gives "01:02:05"; hours go past 24.</summary>
    public static string SecondToColonHH_MM_SS(float seconds)
    {
        int total = (int)seconds;
        return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total % 3600 / 60, total % 60);
    }

    /// <summary>125 seconds gives "02:05"; minutes go past 60.</summary>
    public static string SecondToColonMM_SS(float seconds)
    {
        int total = (int)seconds;
        return string.Format("{0:00}:{1:00}", total / 60, total % 60);
    }

    /// <summary>93784 seconds gives "1d 02h 03m".</summary>
    public static string SecondToDD_HH_MM(float seconds)
    {
        int total = (int)seconds;
        return string.Format("{0}d {1:00}h {2:00}m", total / 86400, total % 86400 / 3600, total % 3600 / 60);
    }

    /// <summary>7 gives "07"; larger numbers keep all their digits.</summary>
    public static string ToTwoDigitNumber(int number)
    {
        return number.ToString("00");
    }
}

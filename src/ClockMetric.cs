using System.Text;
using UnityEngine;

public class ClockMetric : BaseMetric
{
    public bool UnixTime = true;
    public string UnixTimeFormat = "ffff";
    public string hoursFormat = "00";
    public bool TwelveHourSystemTime = true;
    public string SystemTimeSeperator = ":";
    public string minutesFormat = "00";
    public bool ShowSeconds = false;
    public string secondsFormat = "00";
    public bool BlinkySeperators = true;
    public string BlinkySeperator = " ";
    public bool ShowAmPm = false;
    public string AM = " AM";
    public string PM = " PM";

    void Awake()
    {
        Setup(this);
    }

    public override string UpdateOutput()
    {
        if (UnixTime)
        {
            // Unix mode passes UTC milliseconds since the epoch to FormatTimespan with
            // UnixTimeFormat.
            Output = FormatTimespan.CustomFormat(System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), UnixTimeFormat);
        } else {
            Output = BuildTimeString();
        }
        return Output;
    }

    string BuildTimeString()
    {
        StringBuilder builder = new StringBuilder();
        var hour = System.DateTime.Now.Hour;
        var minutes = System.DateTime.Now.Minute;
        var seconds = System.DateTime.Now.Second;
        // The separator alternates each second: SystemTimeSeperator on even seconds and
        // BlinkySeperator on odd ones.
        var seperator = !BlinkySeperators || seconds % 2 == 0 ? SystemTimeSeperator : BlinkySeperator;
        var isPm = false;
        // AM or PM is decided from the 24-hour value before it is converted.
        if (hour >= 12) isPm = true;
        if (TwelveHourSystemTime) {
            // Hours 13 to 23 become 1 to 11, 0 becomes 12, and 12 stays 12. So 0:05 shows "12:05"
            // and 13:30 shows "01:30".
            if (hour > 12)
                hour -= 12;
            if (hour <= 0)
                hour += 12;
        } 
        builder.Append(hour.ToString(hoursFormat));
        builder.Append(seperator);
        builder.Append(minutes.ToString(minutesFormat));
        if (ShowSeconds) {
            builder.Append(seperator);
            builder.Append(seconds.ToString(secondsFormat));
        }
        if (ShowAmPm)
        {   
            if (isPm) {
                builder.Append(PM); 
            } else {
                builder.Append(AM);
            }
        }
        return builder.ToString();
    }
}

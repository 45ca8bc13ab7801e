#if SERVER
using Engine;
#endif
namespace Engine
{
    using System;
    using System.Text.RegularExpressions;

    public static class DateUtilities
    {

        public static DateAndTime? DateAndTimeFromSqlFormattedString(string sqlFormattedString)
        {
            if (sqlFormattedString == null)
            {
                Log.ErrorBadParameters();
                return null;
            }

            Match match = new Regex(@"(\d{4})-(\d{2})-(\d{2}) (\d{2}):(\d{2}):(\d{2})").Match(sqlFormattedString);
            if (!match.Success)
            {
                Log.Error("Not a valid string: " + sqlFormattedString);
                return null;
            }
            
            try
            {
                int year = Int32.Parse(match.Groups[1].Value);

             
                sbyte month = SByte.Parse(match.Groups[2].Value);

                sbyte day = SByte.Parse(match.Groups[3].Value);

                sbyte hour = SByte.Parse(match.Groups[4].Value);
              
                sbyte minute = SByte.Parse(match.Groups[5].Value);
               
                sbyte second = SByte.Parse(match.Groups[6].Value);

                DateAndTime dateAndTime = new DateAndTime(year, month, day, hour, minute, second);

                if (!dateAndTime.IsValid())
                {
                    Log.Error("Date is not vaild: " + sqlFormattedString);
                    return null;
                }

                return dateAndTime;
            }
            catch (Exception)
            {
                Log.Error("Could not parse string: " + sqlFormattedString);
                return null;
            }
        }

        public static string GetCompactDateStringHidingYearIfCurrent(Date date, bool useUSDateFormat,
            int? currentYear = null)
        {
            int cYear;

            if (currentYear.HasValue)
                cYear = currentYear.Value;
            else
                cYear = Date.CurrentDateUtc.Year;
            
            if (cYear == date.Year)
            {
                if (useUSDateFormat)
                    return date.Month + "/" + date.Day;
                else
                    return date.Day + "/" + date.Month;
            }
            else
            {
                int yearStr = date.Year - (date.Year/1000)*1000;
                if (useUSDateFormat)
                    return date.Month + "/" + date.Day + "/" + yearStr;
                else
                    return date.Day + "/" + date.Month + "/" + yearStr;
            }
        }

    }
}

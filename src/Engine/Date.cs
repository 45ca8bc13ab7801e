using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Engine {
  // Members will be set using reflection, so make sure they are included even if optimizing
  // (Must mark as [Serializable] for DataMemberAttribute to have effect)
  // Do not use auto-properties for DataMemberAttribute fields because you won't be able to
  // set it due to ObfuscationAttribute not being inherited.
  // ObfuscationAttribute should come before other attributes or mapping server database columns to class members may not happen.
  [Serializable]
  [StructLayout(LayoutKind.Sequential, Pack=1)]
  public struct Date : IComparable<Date> {
    // Keep days in specific order as Saturday and Sunday are used with weekend calculations
    [Obfuscation] public const int Monday = 0;  // arbitrary
    [Obfuscation] public const int Tuesday = 1;  // arbitrary
    [Obfuscation] public const int Wednesday = 2;  // arbitrary
    [Obfuscation] public const int Thursday = 3;  // arbitrary
    [Obfuscation] public const int Friday = 4;  // arbitrary
    [Obfuscation] public const int Saturday = 5;  // left like this because of weekend calculations
    [Obfuscation] public const int Sunday = 6;  // left like this because of weekend calculations
    [Obfuscation] public const int January = 1;
    [Obfuscation] public const int February = 2;
    [Obfuscation] public const int March = 3;
    [Obfuscation] public const int April = 4;
    [Obfuscation] public const int May = 5;
    [Obfuscation] public const int June = 6;
    [Obfuscation] public const int July = 7;
    [Obfuscation] public const int August = 8;
    [Obfuscation] public const int September = 9;
    [Obfuscation] public const int October = 10;
    [Obfuscation] public const int November = 11;
    [Obfuscation] public const int December = 12;
    [Obfuscation] public int Year;
    [Obfuscation] public sbyte Month;
    [Obfuscation] public sbyte Day;

    public Date(int year, sbyte month, sbyte day) {
      Year = year;
      Month = month;
      Day = day;
    }

    public Date(in DateTime dt) {
      Year = dt.Year;
      Month = (sbyte)dt.Month;
      Day = (sbyte)dt.Day;
    }

    public void SetFrom(in DateTime dt) {
      Year = dt.Year;
      Month = (sbyte)dt.Month;
      Day = (sbyte)dt.Day;
    }

    public DateTime ToDateTime() {
      return new DateTime(Year, Month, Day);
    }

    // Leap year/correction 4 x days (leap day @ Feb 29th) relative to the preceeding three years
    // Ex) 2001, 2002, 2003, 2004* <--- leap year
    public static bool IsLeapYear(int year) {
      // Negative years are logged and treated as non-leap.
      if (year < 0) {
        Log.ErrorBadParameters();
        return false;
      }
      // Divisible by 4 makes a leap year, except century years, which also need to be divisible by
      // 400. Example: 1900 is not a leap year but 2000 is.
      return (year % 4 == 0) && (year % 100 != 0 || year % 400 == 0);
    }

    // Leap year/correction 4 x days (leap day @ Feb 29th) relative to the preceeding three years
    // Ex) 2001, 2002, 2003, 2004* <--- leap year
    public bool IsInLeapYear() {
      if (Year < 0) {
        Log.ErrorBadParameters();
        return false;
      }
      return (Year % 4 == 0) && (Year % 100 != 0 || Year % 400 == 0);
    }

    /// <summary>
    /// Year is only checked against minYear. February depends on the leap-year rule, and the other
    /// months are capped at 30 or 31 days.
    /// </summary>
    public bool IsValid(int minYear = 0, bool showErrorIfInvalid = false) {
      if (Year < minYear || Month < January || Month > December ||
          Day < 1 || Day > 31) {
        if (showErrorIfInvalid) {
          Log.Error("Invalid date: " + this);
        }
        return false;
      }

      // Check number of days in month
      if (Month == January || Month == March || Month == May ||
          Month == July || Month == August || Month == October ||
          Month == December) {
        // 31 days --> fine
      }
      else if (Month == February) {
        if (IsInLeapYear()) {
          if (Day > 29) {
            if (showErrorIfInvalid) {
              Log.Error("Month only has 29 days: " + this);
            }
            return false;
          }
        }
        else if (Day > 28) {
          if (showErrorIfInvalid) {
            Log.Error("Month only has 28 days: " + this);
          }
          return false;
        }
      }
      else if (Day > 30) {
        // 30 days --> Still OK as long as there aren't 31 days (or 31 passed in)
        if (showErrorIfInvalid) {
          Log.Error("Month only has 30 days: " + this);
        }
        return false;
      }
      return true;
    }

    public bool Is(Date d) {
      if (Year == d.Year && Month == d.Month && Day == d.Day) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Packs the date into one number with Day below 50 and Month below 15, so each valid date gets
    /// its own value and numbers sort in date order. Example: 2024-03-15 gives 15 + 3*50 + 2024*750
    /// = 1518165.
    /// </summary>
    public uint GetNumber() {
      return (uint)(Day + Month * 50 + Year * (50 * 15));
    }

    /// <summary>
    /// Reverses GetNumber. Example: 1518165 / 750 = 2024, remainder 165, 165 / 50 = 3, remainder
    /// 15.
    /// </summary>
    public void SetFromNumber(uint value) {
      try {
        Year = (int)(value / (50 * 15));
        value = (uint)(value - Year * 50 * 15);
        Month = (sbyte)(value / 50);
        Day = (sbyte)(value - Month * 50);
      } catch {
        Log.Error("Could not make date from: " + value);
      }
    }

    /// <summary>
    /// Every year counts as 366 days, so this only orders dates and measures gaps within one year.
    /// It is not a true count of days across years.
    /// </summary>
    public int ToDays() {
      return DayOfYear() + Year * 366;
    }

    static byte[] _numDaysInMonthsNonLeapYear; // private
    static ushort[] _totalDaysToStartOfMonthsNonLeapYear; // private

    /// <summary>
    /// The month number indexes the tables directly, so it must be 1 to 12. The tables are built on
    /// the first call, and DayOfYear depends on that.
    /// </summary>
    public static int GetNumberOfDaysInMonth(sbyte month, int year) {  // January = 1, December = 12
      if (_numDaysInMonthsNonLeapYear == null) {  // Not set yet?
        // Set from Appendix C: Days In Each Month (Non-leap Year) from United States Naval Observatory
        // Circular 179 – Astronomical Applications Department
        _numDaysInMonthsNonLeapYear = new byte[] {  // Use zero as "invalid" since months start at 1
          0,31,28,31,30,31,30,31,31,30,31,30,31
        };
        // Calculate total number of days to the start of each month
        // (let us index into this array by the actual month number)
        _totalDaysToStartOfMonthsNonLeapYear = new ushort[13];
        _totalDaysToStartOfMonthsNonLeapYear[0] = 0;  // Def for 0 index
        _totalDaysToStartOfMonthsNonLeapYear[1] = 0;  // January 1st is zero days from itself (e.g., Jan 2nd = January 1st + 1 day, so 1st + 0 = 1st)
        // Each month starts after all earlier months. Example: March starts at 31 + 28 = 59 days.
        for (int i = February; i <= December; ++i) {
          _totalDaysToStartOfMonthsNonLeapYear[i] = (ushort)(_totalDaysToStartOfMonthsNonLeapYear[i - 1] + _numDaysInMonthsNonLeapYear[i - 1]);
        }
      }
      // Leap year?
      if (month == February && IsLeapYear(year)) {
        return 29;
      }
      return _numDaysInMonthsNonLeapYear[month];
    }

    public int NumberOfDaysInMonth() {
      return GetNumberOfDaysInMonth(Month, Year);
    }

    // 1 = Jan 1st, 366 = Dec 31st, etc.
    public int DayOfYear() {
      if (_totalDaysToStartOfMonthsNonLeapYear == null) {  // Not set yet?
        GetNumberOfDaysInMonth(January, 1);  // Set stuff
      }
      // Adds the leap day for months after February. Example: March 1 in a leap year gives 59 + 1
      // + 1 = 61.
      if (IsInLeapYear() && Month > February) {  // 29 days in Feb. instead of 28
        return _totalDaysToStartOfMonthsNonLeapYear[Month] + Day + 1;
      }
      return _totalDaysToStartOfMonthsNonLeapYear[Month] + Day;
    }

    // Depending on Regional Culture settings
    public Date FirstDayOfWeek() {
      DateTime firstDay = ToDateTime().FirstDayOfWeek();
      Date firstDate = new Date(firstDay);
      return firstDate;
    }

    // Depending on Regional Culture Settings
    public Date LastDayOfWeek() {
      DateTime lastDay = ToDateTime().LastDayOfWeek();
      Date lastDate = new Date(lastDay);
      return lastDate;
    }

    // Depending on Regional Culture Settings
    public bool IsInTheSameWeekAs(Date d) {
      return (d >= FirstDayOfWeek()) &&
             (d <= LastDayOfWeek());
    }

    /// <summary>
    /// Goes through DateTime so that month and year rollover and leap days are handled. An invalid
    /// Date throws when it is converted.
    /// </summary>
    public Date AddDays(int numDays) {
      DateTime dt = ToDateTime();
      dt = dt.AddDays(numDays);
      return new Date(dt);
    }

    public Date PreviousDay() {
      return AddDays(-1);
    }

    public Date NextDay() {
      return AddDays(1);
    }

    public string ToSqlFormattedDateString() {
      return Year.ToString("D4") + "-" + Month.ToString("D2") + "-" + Day.ToString("D2");
    }

    // useUSDateFormat assumed true if neither is set
    // yearToCompareToForHidingYear refers to the year if you don't want to show the year
    public string ToShortStringHidingYearIfCurrent(bool useUSDateFormat, int yearToCompareToForHidingYear) {
      // Dates in the given year leave the year out, as month/day or day/month without padding.
      if (Year == yearToCompareToForHidingYear) {
        if (useUSDateFormat) {
          return Month + "/" + Day;
        }
        return Day + "/" + Month;
      }
      // Keeps the year modulo 1000. Example: 2024 gives 24.
      int shortYear = Year - (Year / 1000 * 1000);
      if (useUSDateFormat) {
        return Month + "/" + Day + "/" + shortYear;
      }
      return Day + "/" + Month + "/" + shortYear;
    }

    /// <summary>
    /// Orders by year, then month, then day. The equality operators and CompareTo all use this.
    /// </summary>
    private static int Compare(Date e1, Date e2) {
      if (e1.Year == e2.Year) {
        if (e1.Month == e2.Month) {
          if (e1.Day == e2.Day) {
            return 0;
          }
          if (e1.Day < e2.Day) {
            return -1;
          }
          return 1;
        }
        if (e1.Month < e2.Month) {
          return -1;
        }
        return 1;
      }
      if (e1.Year < e2.Year) {
        return -1;
      }
      return (1);
    }

    public int CompareTo(Date other) {
      return Compare(this, other);
    }

    public static bool operator <(Date e1, Date e2) {
      return (Compare(e1, e2) < 0);
    }
    public static bool operator >(Date e1, Date e2) {
      return (Compare(e1, e2) > 0);
    }
    public static bool operator <=(Date e1, Date e2) {
      return (Compare(e1, e2) <= 0);
    }
    public static bool operator >=(Date e1, Date e2) {
      return (Compare(e1, e2) >= 0);
    }
    public static bool operator ==(Date e1, Date e2) {
      return (Compare(e1, e2) == 0);
    }
    public static bool operator !=(Date e1, Date e2) {
      return (Compare(e1, e2) != 0);
    }
    /// <summary>
    /// Is compares the same three fields as Compare.
    /// </summary>
    public override bool Equals(object obj) {
      return (obj != null && obj.GetType() == GetType()) ? Is((Date)obj) : false;
    }
    /// <summary>
    /// Equal dates pack to the same number, so the hash agrees with equality.
    /// </summary>
    public override int GetHashCode() {
      return (int)GetNumber();
    }

    public override string ToString() {
      return Year + "." + Month.ToString("D2") + "." + Day.ToString("D2");
    }

    public static Date CurrentDateLocal {
      get {
        var now = DateTime.Now;
        return new Date(now);
      }
    }

    public static Date CurrentDateUtc {
      get {
        var now = DateTime.UtcNow;
        return new Date(now);
      }
    }

    // e.g., 1886 yields 18
    public static int GetCenturyOfYear(int year) {
      // Integer division drops the last two digits.
      int century = year / 100;  // Let pseudo "floor" function take care of rounding x.xx into x
      return century;
    }

    // e.g., 1886 yields 86
    public static int GetYearWithoutCentury(int year) {
      int yearWihoutCentury = year - (GetCenturyOfYear(year) * 100);
      return yearWihoutCentury;
    }
  }
}

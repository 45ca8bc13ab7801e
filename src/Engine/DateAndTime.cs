using System;
using System.Reflection;

namespace Engine {
  // Members will be set using reflection, so make sure they are included even if optimizing
  // (Must mark as [Serializable] for DataMemberAttribute to have effect)
  // Do not use auto-properties for DataMemberAttribute fields because you won't be able to
  // set it due to ObfuscationAttribute not being inherited.
  // ObfuscationAttribute should come before other attributes or mapping server database columns to class members may not happen.
  [Serializable]
  public struct DateAndTime {
    [Obfuscation] public Date Date;
    [Obfuscation] public Time Time;

    public DateAndTime(int year, sbyte month, sbyte day, sbyte hour, sbyte minute, sbyte second) {
      Date = new Date(year, month, day);
      Time = new Time(hour, minute, second);
    }

    public DateAndTime(in DateTime dt) {
      Date = new Date(dt);
      Time = new Time(dt);
    }

    public void SetFrom(in DateTime dt) {
      Date.SetFrom(dt);
      Time.SetFrom(dt);
    }

    public DateTime ToDateTime() {
      // Throws if either part is out of range. IsValid can be checked first.
      return new DateTime(Date.Year, Date.Month, Date.Day, Time.Hour, Time.Minute, Time.Second);
    }

    /// <summary>
    /// Uses the Date default minimum year of 0 and logs nothing.
    /// </summary>
    public bool IsValid() {
      // Check Date
      if (!Date.IsValid()) {
        return false;
      }
      // Check Time
      if (!Time.IsValid()) {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Goes through DateTime so that day, month and year rollover is handled.
    /// </summary>
    public DateAndTime PreviousHour() {
      DateTime dt = ToDateTime();
      dt = dt.AddHours(-1);
      return new DateAndTime(dt);
    }

    public DateAndTime NextHour() {
      DateTime dt = ToDateTime();
      dt = dt.AddHours(1);
      return new DateAndTime(dt);
    }

    /// <summary>
    /// Like Date.ToDays, every year counts as 366 days, so this only orders times and measures gaps
    /// within a year. Seconds are ignored. Example: 2024-01-01 00:10 gives 10 + 1*1440 +
    /// 2024*527040.
    /// </summary>
    public int ToMinutes() {
      int days = Date.DayOfYear();
      return Time.Minute + (Time.Hour * 60) + (days * 24 * 60) + (Date.Year * 366 * 24 * 60);
    }

    public override string ToString() {
      return Date + " " + Time;
    }

    public static DateAndTime CurrentDateAndTimeLocal {
      get {
        var now = DateTime.Now;
        return new DateAndTime(now);
      }
    }

    public static DateAndTime CurrentDateAndTimeUtc {
      get {
        var now = DateTime.UtcNow;
        return new DateAndTime(now);
      }
    }
  }
}

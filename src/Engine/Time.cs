using System;
using System.Reflection;

namespace Engine {
  // Members will be set using reflection, so make sure they are included even if optimizing
  // (Must mark as [Serializable] for DataMemberAttribute to have effect)
  // Do not use auto-properties for DataMemberAttribute fields because you won't be able to
  // set it due to ObfuscationAttribute not being inherited.
  // ObfuscationAttribute should come before other attributes or mapping server database columns to class members may not happen.
  [Serializable]
  public struct Time {
    /// <summary>
    /// Fields are sbyte, so values from DateTime (0 to 59) always fit.
    /// </summary>
    [Obfuscation] public sbyte Hour;
    [Obfuscation] public sbyte Minute;
    [Obfuscation] public sbyte Second;

    public Time(sbyte hour, sbyte minute, sbyte second) {
      Hour = hour;
      Minute = minute;
      Second = second;
    }

    public Time(in DateTime dt) {
      Hour = (sbyte)dt.Hour;
      Minute = (sbyte)dt.Minute;
      Second = (sbyte)dt.Second;
    }

    public void SetFrom(in DateTime dt) {  
      Hour = (sbyte)dt.Hour;
      Minute = (sbyte)dt.Minute;
      Second = (sbyte)dt.Second;
    }

    public DateTime ToDateTime() {
      // DateTime needs a date part, so January 1 of year 1 is used. Only the time fields matter.
      return new DateTime(1, 1, 1, Hour, Minute, Second);
    }

    public bool IsValid(bool showErrorIfInvalid = false) {
      // Hours must be 0 to 23, and minutes and seconds 0 to 59.
      if (Hour < 0 || Hour >= 24 || Minute < 0 || Minute >= 60 || Second < 0 || Second >= 60) {
        if (showErrorIfInvalid) {
          Log.Error("Invalid time: " + this);
        }
        return false;
      }
      return true;
    }

    public override string ToString() {
      return Hour.ToString("D2") + ":" + Minute.ToString("D2") + ":" + Second.ToString("D2");
    }

    public static Time CurrentTimeLocal {
      get {
        var now = DateTime.Now;
        return new Time(now);
      }
    }

    public static Time CurrentTimeUtc {
      get {
        var now = DateTime.UtcNow;
        return new Time(now);
      }
    }
  }
}

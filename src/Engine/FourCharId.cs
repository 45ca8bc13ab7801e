/*
 * Packs a four-character ID into one uint, first character in the top byte, and unpacks it back to
 * text. A value of zero means "not set" and shows as "(not set)"; a string that fails validation
 * also ends up as zero. Equality, hashing and the implicit uint conversions all work on the packed
 * value alone. The JSON converter writes the text form and reads it back through the string
 * constructor.
 */
using Newtonsoft.Json;
using System;

namespace Engine {
  [JsonConverter(typeof(FourCharIdJsonConverter))]
  public struct FourCharId : IEquatable<FourCharId> {
    // 4-char ID stored as an unsigned int instead of a string since that compare faster, data stays smaller (e.g., DictionaryList serialization)
    uint _id;

    const string _notSetText = "(not set)";
    /// <summary>
    /// Left at its default, so its packed value is zero and IsSet() is false for it.
    /// </summary>
    public static readonly FourCharId NotSet;

    public FourCharId(string idStr) {
      // Null and the "(not set)" text both map to zero instead of going through validation.
      if (idStr != null && !idStr.Equals(_notSetText)) {
        _id = ConvertToUInt(idStr);
      }
      else {
        _id = 0;
      }
    }

    public FourCharId(uint id) {
      _id = id;
    }

    public void Clear() {
      _id = 0;
    }

    public bool IsSet() {
      return _id != 0;
    }

    /// <summary>
    /// Returns the same result as IsSet(); the only difference is the error that is logged when the
    /// value is zero and showErrorIfNotSet is true.
    /// </summary>
    public bool IsSet(bool showErrorIfNotSet = true) {
      if (_id == 0) {
        if (showErrorIfNotSet) {
          Log.Error("Screen ID is not set.");
        }
      }
      return (_id != 0);
    }

    public override string ToString() {
      if (_id == 0) {
        return _notSetText;
      }
      return ConvertToString(_id);
    }

    /// <summary>
    /// Each step takes the top remaining byte as a character and subtracts it back out, e.g.
    /// 0x41424344 gives 'A', then 0x424344 gives 'B', and so on to "ABCD".
    /// </summary>
    static string ConvertToString(uint fourCharId) {
      uint value = fourCharId;
      string s = "";
      s += ((char)(value >> 24)).ToString();
      value -= (uint)s[0] << 24;
      s += ((char)(value >> 16)).ToString();
      value -= (uint)s[1] << 16;
      s += ((char)(value >> 8)).ToString();
      value -= (uint)s[2] << 8;
      s += ((char)(value)).ToString();
      return s;
    }

    static uint ConvertToUInt(string fourCharIdStr) {
      // A string of the wrong length, or with any zero character, logs an error and packs to zero,
      // i.e. not set.
      if (!IsValid(fourCharIdStr, true)) {
        return 0;
      }
      uint value =  ((uint)fourCharIdStr[0] << 24) + ((uint)fourCharIdStr[1] << 16)
                  + ((uint)fourCharIdStr[2] << 8) + fourCharIdStr[3];
      return value;
    }

    static bool IsValid(string fourCharIdStr, bool showErrorIfNotValid = false) {
      // All four characters must be greater than zero
      if (fourCharIdStr.Length != 4 || fourCharIdStr[0] == 0 || fourCharIdStr[1] == 0 ||
          fourCharIdStr[2] == 0 || fourCharIdStr[3] == 0) {
        if (showErrorIfNotValid) {
          Log.Error("Bad 4-char string: " + fourCharIdStr);
        }
        return false;
      }
      return true;
    }

    public static bool IsValid(uint fourCharId, bool showErrorIfNotValid = false) {
      // Zero unpacks to four zero characters, so it is reported as invalid.
      return IsValid(ConvertToString(fourCharId), showErrorIfNotValid);
    }

    public static implicit operator uint(FourCharId fcId) {
      return fcId._id;
    }

    public static implicit operator FourCharId(uint id) {
      return new FourCharId(id);
    }

    public bool Equals(FourCharId other) {
      return other._id == _id;
    }

    public override bool Equals(object obj) {
      return (obj != null && obj.GetType() == GetType()) ? Equals((FourCharId)obj) : false;
    }

    public static bool operator ==(FourCharId f1, FourCharId f2) {
      return f1._id == f2._id;
    }

    public static bool operator !=(FourCharId f1, FourCharId f2) {
      return f1._id != f2._id;
    }

    public override int GetHashCode() {
      return (int)_id;
    }
  }

  class FourCharIdJsonConverter : JsonConverter {
    public override bool CanConvert(Type objectType) {
      return objectType == typeof(string);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
      string readStr = serializer.Deserialize(reader) as string;
      // A JSON null or a non-string token yields null rather than a FourCharId.
      if (readStr == null) {
        return null;
      }
      return new FourCharId(readStr);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
      serializer.Serialize(writer, ((FourCharId)value).ToString());
    }
  }
}

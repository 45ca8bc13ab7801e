/*
 * Static helpers that convert between strings, structures, objects and byte arrays, pack a ulong
 * into a short letter-and-digit string, test whether a file looks binary, change the working
 * directory and draw random numbers. Most methods catch exceptions, log them through Log and
 * report failure as null, false or default(T) instead of throwing, so callers must check the
 * return value. Structure conversions go through unmanaged memory with Marshal, object conversions
 * use the protobuf Serializer, and JSON text uses Newtonsoft.Json. The random helpers share one
 * Random instance guarded by a single lock.
 */
using ProtoBuf;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Engine
{
    // Various utility functions.
    public static class Utilities
    {
        #region duck copy shallow slow
        // Copy any class.
        public static void DuckCopyShallowSlow<T>(this T dst, T src)
            where T : class
        {
            // Copy fields.
            Type srcType = src.GetType();
            // Members are matched by name between the runtime types of src and dst, so dst may
            // have a different runtime type than src. Only public members are found because
            // GetFields and GetProperties are called without binding flags. Values are assigned as
            // they are, so reference-typed members end up shared by both objects.
            Type dstType = dst.GetType();
            var srcFields = srcType.GetFields();
            foreach (var srcField in srcFields)
            {
                var dstField = dstType.GetField(srcField.Name);
                // Constant fields cannot be set and are skipped, and a name with no matching
                // public field on dst is ignored. SetValue is not inside a try, so a same-named
                // field of an incompatible type throws to the caller.
                if (dstField != null && !dstField.IsLiteral)
                    dstField.SetValue(dst, srcField.GetValue(src));
            }
            // Copy properties.
            var srcProperties = srcType.GetProperties();
            // Only properties with a getter, a setter and no index parameters are copied;
            // get-only, computed and indexer properties are skipped.
            foreach (var srcProp in srcProperties)
            {
                if (!srcProp.CanRead || srcProp.GetIndexParameters().Length > 0)
                    continue;
                var dstProp = dstType.GetProperty(srcProp.Name);
                if (dstProp != null && dstProp.CanWrite)
                    dstProp.SetValue(dst,srcProp.GetValue(src,null),null);
            }
        }
        #endregion

        #region string byte array

        public static byte[] AsciiStringToByteArray(
            string str,
            bool addZeroCharAtEnd = false)
        {
            // Null input is logged and gives null, which is distinct from an empty string; an
            // empty string encodes to an empty array.
            if (str == null)
            {
                Log.Error("No string.");
                return null;
            }

            try
            {
                // Characters outside 7-bit ASCII become '?' under Encoding.ASCII rather than
                // failing. With the flag a NUL is appended before encoding, so "AB" becomes 41 42
                // 00, three bytes.
                if (addZeroCharAtEnd)
                    return Encoding.ASCII.GetBytes(str + '\0');

                return Encoding.ASCII.GetBytes(str);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        public static string ByteArrayToAsciiString(
            byte[] array,
            bool hasZeroCharAtEnd = false)
        {
            if (array == null)
            {
                Log.Error("No array.");
                return null;
            }

            try
            {
                // The whole array is decoded first and then the trailing NUL is dropped, so 41 42
                // 00 gives "AB". If the array is empty or its last character is not NUL, the error
                // is logged and the full decoded text is returned through a recursive call with
                // the flag cleared.
                if (hasZeroCharAtEnd)
                {
                    // Need to remove trailing zero if exists.
                    var tempStr = Encoding.ASCII.GetString(array);
                    if (tempStr.Length < 1)
                    {
                        Log.Error("No end char.");
                        return ByteArrayToAsciiString(array, false);
                    }
                    if (tempStr[tempStr.Length - 1] != 0)
                    {
                        Log.Error("End char is not 0.");
                        return ByteArrayToAsciiString(array, false);
                    }

                    return tempStr.Substring(0, tempStr.Length - 1);
                }

                return Encoding.ASCII.GetString(array);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        public static byte[] UTF8StringToByteArray(
            string str,
            bool addZeroCharAtEnd = false)
        {
            if (str == null)
            {
                Log.Error("No string.");
                return null;
            }

            try
            {
                // Same as the ASCII version but UTF-8, so non-ASCII characters take two to four
                // bytes, while the optional terminator is still a single 00 byte.
                if (addZeroCharAtEnd)
                    return Encoding.UTF8.GetBytes(str + '\0');

                return Encoding.UTF8.GetBytes(str);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        public static string ByteArrayToUTF8String(
            byte[] array,
            bool hasZeroCharAtEnd = false)
        {
            if (array == null)
            {
                Log.Error("No array.");
                return null;
            }

            try
            {
                // Same trailing-NUL handling as ByteArrayToAsciiString. Invalid UTF-8 sequences
                // decode to the replacement character U+FFFD rather than throwing.
                if (hasZeroCharAtEnd)
                {
                    // Need to remove trailing zero if exists.
                    var tempStr = Encoding.UTF8.GetString(array);
                    if (tempStr.Length < 1)
                    {
                        Log.Error("No end char.");
                        return ByteArrayToUTF8String(array, false);
                    }
                    if (tempStr[tempStr.Length - 1] != 0)
                    {
                        Log.Error("End char is not 0.");
                        return ByteArrayToUTF8String(array, false);
                    }

                    return tempStr.Substring(0, tempStr.Length - 1);
                }

                return Encoding.UTF8.GetString(array);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }
        #endregion string byte array

        #region structure byte array

        // Convert any structure to a byte array.
        public static byte[] StructureToByteArray(object obj)
        {
            try
            {
                // Marshal.SizeOf gives the unmanaged size, which follows the structure's layout
                // attributes and can include padding, so it can differ from the managed size. The
                // array is filled by marshalling obj into a temporary unmanaged block and copying
                // that block out.
                int len = Marshal.SizeOf(obj);
                var arr = new byte[len];
                IntPtr ptr = Marshal.AllocHGlobal(len);
                Marshal.StructureToPtr(obj, ptr, true);
                Marshal.Copy(ptr, arr, 0, len);
                Marshal.FreeHGlobal(ptr);

                return arr;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        // Convert byte array to any structure.
        // Returns true on successful conversion.
        public static bool ByteArrayToStructure<T>(
            byte[] bytes,
            ref T obj,
            int dataOffset = 0) where T : struct
        {
            try
            {
                int objSize = Marshal.SizeOf<T>(obj);
                // The structure must fill the rest of the array exactly. For a 12-byte structure,
                // a 16-byte array needs dataOffset 4; offset 0 or 5 fails the check and obj is
                // left unchanged.
                if (objSize != bytes.Length - dataOffset)
                {
                    Log.Error($"Size of object {objSize} is not size of array ({bytes.Length - dataOffset}) (Offset: {dataOffset}).");
                    return false;
                }
                var ptr = Marshal.AllocHGlobal(objSize);
                Marshal.Copy(bytes, dataOffset, ptr, objSize);
                // PtrToStructure is called with obj's runtime type, and the boxed result is cast
                // back to T before it is written to the ref parameter.
                var temp = Marshal.PtrToStructure(ptr, obj.GetType());
                obj = (T)temp;
                Marshal.FreeHGlobal(ptr);
                return true;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return false;
            }
        }

        // Convert byte array to any structure.
        // Returns default(T) on failure.
        public static T ByteArrayToStructure<T>(
            byte[] bytes,
            out bool problemOccurred,
            int dataOffset = 0) where T : struct
        {
            try
            {
                // A fresh T is made only to measure its size and type. On any failure default(T)
                // is returned and problemOccurred is set, so a default(T) result alone does not
                // show whether the conversion failed.
                var obj = new T();
                int objSize = Marshal.SizeOf<T>(obj);
                if (objSize != bytes.Length - dataOffset)
                {
                    Log.Error($"Size of object {objSize} is not size of array ({bytes.Length - dataOffset}) (Offset: {dataOffset}).");
                    problemOccurred = true;
                    return default(T);
                }
                var ptr = Marshal.AllocHGlobal(objSize);
                Marshal.Copy(bytes, dataOffset, ptr, objSize);
                var temp = Marshal.PtrToStructure(ptr, obj.GetType());
                obj = (T)temp;
                Marshal.FreeHGlobal(ptr);
                problemOccurred = false;
                return obj;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                problemOccurred = true;
                return default(T);
            }
        }

        // Convert byte array to any structure.
        // Do not know if there was a problem occurred.
        public static T ByteArrayToStructure<T>(
            byte[] bytes,
            int dataOffset = 0) where T : struct
        {
            bool problemOccurred;
            // problemOccurred is discarded, so a failure returns default(T), which cannot be told
            // apart from a successfully converted default value; the failure is still logged.
            return ByteArrayToStructure<T>(bytes, out problemOccurred, dataOffset);
        }

        public static bool AreStructuresTheSame<T>(T s1, T s2) where T : struct
        {
            // Convert both structures to byte arrays.
            var bytes1 = StructureToByteArray(s1);
            // Equality here follows the marshalled byte images rather than Equals. A marshalling
            // failure on either side gives false.
            var bytes2 = StructureToByteArray(s2);

            // If there has been an error, just return false.
            if (bytes1 == null || bytes2 == null)
                return false;

            if (bytes1.Length != bytes2.Length)
            {
                Log.Error("Arrays do not have the same length.");
                return false;
            }

            // Check each byte one by one.
            for (int i = 0; i < bytes1.Length; ++i)
            {
                if (bytes1[i] != bytes2[i])
                    return false;
            }

            return true;
        }

        // Get size of any structure.
        public static int? GetStructureSize(object obj)
        {
            try
            {
                // Marshal.SizeOf throws for null or for an object without a marshallable layout;
                // that case is logged and reported as null.
                return Marshal.SizeOf(obj);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        // Get size of any structure.
        // Returns 0 on failure.
        public static int GetStructureSizeOrZero(object obj)
        {
            var size = GetStructureSize(obj);
            return size.HasValue ? size.Value : 0;
        }

        // Check size of any structure.
        // Return true if size matches.
        public static bool CheckStructureSize(
            object obj,
            string structureName,
            uint size,
            bool showErrorIfNotTheSame = true)
        {
            // A sizing failure and a size mismatch are both logged with structureName and return
            // false. For example, an expected size of 8 against a marshalled size of 12 logs "Size
            // of 'X' is 12 not 8".
            var structSize = GetStructureSize(obj);
            if (!structSize.HasValue)
            {
                Log.ErrorShort("Could not get structure size for '" + structureName + "'.");
                return false;
            }

            if (structSize.Value != size)
            {
                Log.ErrorShort($"Size of '{structureName}' is {structSize.Value} not {size}");
                return false;
            }

            return true;
        }

        #endregion structure byte array

        #region object byte array
        // Convert any object to a byte array.
        public static byte[] ObjectToByteArray<T>(T obj)
        {
            try
            {
                using (var memStream = new System.IO.MemoryStream())
                {
                    // T must be a type protobuf-net can serialize; otherwise the exception is
                    // logged and null is returned.
                    Serializer.Serialize(memStream, obj);
                    return memStream.ToArray();
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        // Convert byte array to a specific object.
        // Return default(T) on failure.
        public static T ByteArrayToObject<T>(byte[] arrBytes)
        {
            try
            {
                // A null arrBytes makes the MemoryStream constructor throw, which is caught, so
                // null input returns default(T) like any other failure.
                using (var memStream = new System.IO.MemoryStream(arrBytes))
                {
                    var obj = Serializer.Deserialize<T>(memStream);
                    return obj;
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return default(T);
            }
        }
        #endregion object byte array

        public static byte[] StringToFixedByteArray(
            string text,
            int arrayLength,
            bool truncateTextIfTooLong = true)
        {
            try
            {
                // A successful result has exactly arrayLength bytes, and unused positions keep
                // their zero value. Null text therefore gives an array of zeros, and shorter text
                // is NUL-padded.
                byte[] bytes = new byte[arrayLength];
                if (text == null)
                    return bytes;

                if (Encoding.UTF8.GetByteCount(text) > arrayLength)
                {
                    if (truncateTextIfTooLong)
                    {
                        Log.Warning("Name too long: " + text + ". Truncating...");
                        // Characters are dropped from the end one at a time until the UTF-8 length
                        // fits. For example, "aé" (3 bytes) with arrayLength 2 becomes "a", and
                        // the array is 61 00.
                        while (Encoding.UTF8.GetByteCount(text) > arrayLength)
                            text = text.Substring(0, text.Length - 1);
                    }
                    else
                    {
                        Log.Error("Name too long: " + text);
                        return null;
                    }
                }

                var encodedBytes = Encoding.UTF8.GetBytes(text);
                for (int i = 0; i < encodedBytes.Length; ++i)
                    bytes[i] = encodedBytes[i];

                return bytes;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Reverses StringToFixedByteArray. The whole array is decoded as UTF-8 and the text is cut
        /// at the first NUL character, so 61 00 62 gives "a" and anything after the first zero is
        /// ignored. With no NUL the full decoded text is returned.
        /// </summary>
        public static string FixedByteArrayToString(byte[] bytes)
        {
            if (bytes == null)
                return null;

            try
            {
                var text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                if (text == null)
                    return null;

                for (int i = 0; i < text.Length; ++i)
                {
                    if (text[i] == 0)
                        return text.Substring(0, i);
                }

                return text;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        #region object string

        public static string SerialiseObject<T>(T obj)
        {
            try
            {
                // Uses Newtonsoft.Json default settings. A serialisation exception, for example
                // from a self-referencing loop, is logged and gives null.
                return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        // Deserialise text into object.
        // @deserialisedOk - will be true if deserialisation works, otherwise
        //                   false.
        public static T DeserialiseObject<T>(
            string jsonText,
            out bool deserialisedOk,
            bool showTextOnError = false,
            bool x = false)
        {
            try
            {
                var obj = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(jsonText);
                deserialisedOk = true;
                return obj;
            }
            catch (Exception ex)
            {
                deserialisedOk = false;
                // With showTextOnError the failing text and the exception are written to the log;
                // otherwise only a short error is logged. In both cases deserialisedOk is false
                // and default(T) is returned.
                if (showTextOnError)
                {
                    Log.ErrorShort("An exception occurred deserialise the following text:");
                    Log.ErrorShort(jsonText);
                    Log.ErrorShort("Exception is:");
                    Log.Exception(ex);
                }
                else
                {
                    Log.Error("Deseriasation failed.");
                }

                return default(T);
            }
        }
        #endregion object string

        #region unsigned long string

        /// <summary>
        /// Digit alphabet for the base-36 encoding: a character's index is its digit value, so A to
        /// Z stand for 0 to 25 and 0 to 9 for 26 to 35. Its length sets the base, so changing it
        /// changes every encoded string.
        /// </summary>
        private const string _conversionValidFilenameCharacters =
            "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        public static string UlongToCompressedFilenameString(ulong number)
        {
            var chars = _conversionValidFilenameCharacters.ToCharArray();
            var len = chars.Length;
            var sb = new StringBuilder();

            // Encoding greatest value first.
            ulong n = number;
            // Repeated division by 36 yields digits least significant first, and each is inserted
            // at the front. For 37, the remainder is 1 ('B') and the quotient 1, which gives
            // another 'B', producing "BB". Zero gives an empty string, which
            // CompressedFilenameStringToULong reads back as 0.
            while (n != 0L)
            {
                ulong m = n % (ulong)len;
                n /= (ulong)len;
                sb.Insert(0, chars[m]);
            }

            return sb.ToString();
        }

        // Return null on failure.
        public static ulong? CompressedFilenameStringToULong(string compressedNumber)
        {
            if (compressedNumber == null)
            {
                Log.ErrorBadParameters();
                return null;
            }

            if (compressedNumber.Length == 0)
            {
                // Return value must be 0 so just return 0L.
                return 0L;
            }

            ulong val = 0;
            var len = _conversionValidFilenameCharacters.Length;

            ulong mult = 1;
            // Go through string from right to left.
            for (var index = compressedNumber.Length - 1; index >= 0; --index)
            {
                var c = _conversionValidFilenameCharacters.IndexOf(compressedNumber[index]);
                // Any character not in the alphabet logs an error and returns null. This includes
                // lowercase letters, because IndexOf(char) is case-sensitive.
                if (c < 0)
                {
                    Log.Error(
                        $"Invalid char {compressedNumber[index]} ({(int)compressedNumber[index]}) in '{compressedNumber}'.");
                    return default;
                }

                val += mult * (ulong)c;
                mult *= (ulong)len;
            }

            return val;
        }
        #endregion unsigned long string

        #region file/folder

        // Determines whether the file contains non-printable characters
        // (i.e. is a binary file) by checking its first characters.
        // Returns true when the file is binary or cannot be read.
        public static bool IsBinary(string path)
        {
            try
            {
                // An empty file returns false before any reading. Otherwise only characters
                // decoded by StreamReader are checked, and the first control character found
                // returns true.
                if (new System.IO.FileInfo(path).Length == 0)
                {
                    // Empty files are not really binary.
                    return false;
                }

                var readCount = 0L;
                // FileShare.ReadWrite lets the file be opened even while another handle has it
                // open for writing.
                using (var fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    using (var streamReader = new System.IO.StreamReader(fileStream))
                    {
                        int ch;
                        // Read runs before the count test, so once 1000 characters have been
                        // checked, one more is read but not examined before the loop ends.
                        while ((ch = streamReader.Read()) != -1 && readCount < 1000L)
                        {
                            if (IsControlChar(ch))
                            {
                                return true;
                            }
                            ++readCount;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return true;
            }
        }

        private static bool IsControlChar(int ch)
        {
            // Only codes 1 to 7 and 14 to 25 count as control characters, being strictly between
            // NUL and BS or between CR and SUB. NUL, tab, line feed, form feed, carriage return,
            // SUB itself (26) and everything above pass as text.
            return (ch > SpecialChars.NUL && ch < SpecialChars.BS)
                   || (ch > SpecialChars.CR && ch < SpecialChars.SUB);
        }
        #endregion file/folder

        #region folders
        // Return null on failure.
        public static string GetCurrentDirectory()
        {
            try
            {
                // Dividers are standardised and any trailing divider removed, so the result can be
                // compared with other paths handled the same way.
                return PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(
                    System.IO.Directory.GetCurrentDirectory());
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return null;
            }
        }

        // Return false on failure.
        public static bool SetCurrentDirectory(string folder)
        {
            if (folder.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            try
            {
                System.IO.Directory.SetCurrentDirectory(folder);
                // The new directory is read back and compared with folder using Is. If they
                // differ, false is returned even though the process directory has already been
                // changed.
                if (!folder.Is(GetCurrentDirectory()))
                {
                    Log.Error("Current directory was not changed.");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
                return false;
            }
        }
        #endregion folders

        #region null
        public static bool IsObfuscationPresentOrNotNeeded(bool showError)
        {
            return true;
        }
        #endregion null

        #region random
        /// <summary>
        /// One Random is shared by the whole process. System.Random is not thread-safe, so every
        /// method below takes syncLock before using it.
        /// </summary>
        private static readonly System.Random _random = new System.Random();
        private static readonly object syncLock = new object();

        // Min value is inclusive. Max value is exclusive.
        public static int RandomNumber(int min, int max)
        {
            // Negative bounds, or max not above min, are rejected by returning min itself, so
            // RandomNumber(5, 5) logs an error and returns 5.
            if (min < 0 || max < 0 || max <= min)
            {
                Log.ErrorBadParameters();
                return min;
            }

            lock (syncLock) // Synchronise.
            {
                return _random.Next(min, max);
            }
        }

        // Return number from 0-(max - 1)
        public static int RandomNumber(int max)
        {
            // max 0 is allowed, and Random.Next(0) returns 0; only negative values are rejected.
            if (max < 0)
            {
                Log.ErrorBadParameters();
                return 0;
            }

            lock (syncLock) // Synchronise.
            {
                return _random.Next(max);
            }
        }

        public static int RandomNumber()
        {
            lock (syncLock) // Synchronise.
            {
                // Gives a non-negative value below int.MaxValue.
                return _random.Next();
            }
        }

        public static bool RandomBool()
        {
            lock (syncLock) // Synchronise.
            {
                // Next(2) yields 0 or 1 with equal odds, so the result is true about half the
                // time.
                return _random.Next(2) == 1;
            }
        }

        // Return true on chance.
        public static bool RandomChance(int chance)
        {
            // A chance below 1 always gives false. Otherwise the result is false only when
            // RandomNumber() is a multiple of chance + 1, so true comes up about chance / (chance
            // + 1) of the time: chance 1 gives roughly 1 in 2, chance 9 roughly 9 in 10.
            if (chance < 1)
                return false;

            if (RandomNumber() % (chance + 1) > 0)
                return true;

            return false;
        }
        #endregion random

        /// <summary>
        /// Character bounds used by IsControlChar. They are static fields rather than constants,
        /// and they are compared with int codes through implicit char-to-int conversion.
        /// </summary>
        private static class SpecialChars
        {
            public static char NUL = '\0';
            public static char BS = '\b';
            public static char CR = '\r';
            public static char SUB = (char)0x001a;
        }
    }
}

/*
 * Turns byte arrays and strings into URL-friendly text and back by chaining calls into
 * Encryption's Blowfish routines, zlib compression through DotNetZip's ZlibStream, and Base64 with
 * a remapped alphabet, plus a Base32 decode path. Encoding pipelines run encrypt, then compress,
 * then Base64, and each decoding counterpart runs the same steps in reverse, so data must be read
 * back with the method that mirrors the one that wrote it. The string entry points that build
 * their own byte buffers append a zero byte, which the terminator-checking decoders verify and
 * strip. Failures along these paths are logged and turned into a null return, and the class keeps
 * no shared state.
 */
namespace Engine
{
    using System;

    using Ionic.Zlib; // ZLib

    public static class Compression
    {
        #region Public Access

        #region General Encryption, Compression and Encoding

        #region Encryption, Compression and Encoding

        /// <summary>
        /// The input is copied first because the encryption call works on the array it is given and
        /// the result is read back from that same array, so the caller's buffer is left untouched.
        /// The steps then run encrypt, deflate, Base64 and URL-friendly remap, and any step that
        /// yields null or empty ends the method with null.
        /// </summary>
        public static string EncryptCompressAndEncodeToBase64Data(string cipher, byte[] data, bool showWarningIfNoCompressionDone = true)
        {
            if (cipher.IsEmpty())
            {
                Log.Error("No cipher");
                return null;
            }

            if (data == null || data.Length == 0)
            {
                Log.Error("No data.");
                return null;
            }

            try
            {
                // encrypt
                byte[] encryptedData = new byte[data.Length];
                Buffer.BlockCopy(data, 0, encryptedData, 0, data.Length);

                if (!Encryption.EncryptDataUsingBlowfishEncryption(cipher, encryptedData))
                {
                    Log.Error("Could not encrypt data.");
                    return null;
                }

                // compress
                byte[] compressedData = CompressUsingZlib(encryptedData);
                if (compressedData == null || compressedData.Length == 0)
                {
                    Log.Error("Could not deflate data.");
                    return null;
                }

                // Drops the reference to the encrypted buffer so it can be collected while the
                // Base64 string is built.
                encryptedData = null;

                // encode
                string base64Data = Convert.ToBase64String(compressedData);
                if (base64Data == null)
                {
                    Log.Error("Could not convert data to base64.");
                    return null;
                }

                // The remap turns standard Base64 into the URL-friendly form; for example, bytes
                // {0xFB, 0xFF} encode as "+/8=" and leave here as "-.8_".
                return GetUrlFriendlyBase64StringFromBase64String(base64Data);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// The string is turned into UTF-8 bytes with a trailing zero requested, so
        /// DecodeDataFromBase64UncompressItAndDecrpytItToString with its default isNullTerminated
        /// can check and strip it.
        /// </summary>
        public static string EncryptCompressAndEncodeUTF8StringToBase64Data(string cipher, string data, bool showWarningIfNoCompressionDone = true)
        {
            byte[] dataBytes = Utilities.UTF8StringToByteArray(data, addZeroCharAtEnd: true);
            if (dataBytes == null)
            {
                return null;
            }

            return EncryptCompressAndEncodeToBase64Data(cipher, dataBytes, showWarningIfNoCompressionDone);
        }

        public static string EncryptCompressAndEncodeAsciiStringToBase64Data(string cipher, string data, bool showWarningIfNoCompressionDone = true)
        {
            try
            {
                // The array is one byte longer than the text and zero-filled by the runtime, so
                // the last byte stays 0 as a terminator; for example, "hi" becomes {0x68, 0x69,
                // 0x00}. ASCII encoding replaces characters above 127 with '?'. A null data throws
                // on .Length, and the catch below turns that into null.
                byte[] dataBytes = new byte[data.Length + 1];

                System.Text.Encoding.ASCII.GetBytes(data, 0, data.Length, dataBytes, 0);

                return EncryptCompressAndEncodeToBase64Data(cipher, dataBytes, showWarningIfNoCompressionDone);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Runs the same Base64 and remap steps as the encrypting variant, but the bytes are
        /// encoded as they are, with no encryption or compression;
        /// DecodeDataFromUrlFriendlyBase64Text reads the result back.
        /// </summary>
        public static string EncodeToBase64Data(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                Log.Error("No data.");
                return null;
            }

            try
            {
                // encode
                string base64Data = Convert.ToBase64String(data);
                if (base64Data == null)
                {
                    Log.Error("Could not convert data to base64.");
                    return null;
                }

                return GetUrlFriendlyBase64StringFromBase64String(base64Data);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        public static string EncodeUTF8StringToBase64Data(string data)
        {
            byte[] dataBytes = Utilities.UTF8StringToByteArray(data, addZeroCharAtEnd: true);
            if (dataBytes == null)
            {
                return null;
            }

            return EncodeToBase64Data(dataBytes);
        }

        public static string EncodeAsciiStringToBase64Data(string data)
        {
            try
            {
                // Same zero-terminated ASCII buffer as in
                // EncryptCompressAndEncodeAsciiStringToBase64Data, here only Base64-encoded.
                byte[] dataBytes = new byte[data.Length + 1];

                System.Text.Encoding.ASCII.GetBytes(data, 0, data.Length, dataBytes, 0);

                return EncodeToBase64Data(dataBytes);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Maps the three Base64 characters that have special meaning in URLs: '+' to '-', '/' to
        /// '.', and '=' to '_'. None of the replacements is in the standard Base64 alphabet, so the
        /// mapping is one-to-one and GetBase64StringFromUrlFriendlyBase64String undoes it exactly.
        /// The Contains checks only skip a Replace when there is nothing to swap.
        /// </summary>
        public static string GetUrlFriendlyBase64StringFromBase64String(string str)
        {
            if (str == null)
            {
                return null;
            }

            if (str.Contains("+"))
            {
                str = str.Replace('+', '-');
            }
            if (str.Contains("/"))
            {
                str = str.Replace('/', '.');
            }
            if (str.Contains("="))
            {
                str = str.Replace('=', '_');
            }

            return str;
        }

        /// <summary>
        /// Inverse mapping: '-' to '+', '.' to '/', and '_' to '='; for example, "-.8_" gives back
        /// "+/8=". It must run before Convert.FromBase64String, which rejects the URL-friendly
        /// characters.
        /// </summary>
        public static string GetBase64StringFromUrlFriendlyBase64String(string str)
        {
            if (str == null)
            {
                return null;
            }

            if (str.Contains("-"))
            {
                str = str.Replace('-', '+');
            }
            if (str.Contains("."))
            {
                str = str.Replace('.', '/');
            }
            if (str.Contains("_"))
            {
                str = str.Replace('_', '=');
            }

            return str;
        }

        /// <summary>
        /// Reverses EncryptCompressAndEncodeToBase64Data: undo the remap, Base64-decode, inflate,
        /// then decrypt. The inflated buffer is decrypted in place and returned. Bad Base64 makes
        /// Convert.FromBase64String throw FormatException, which the catch turns into null.
        /// </summary>
        public static byte[] DecodeDataFromBase64UncompressItAndDecrpytIt(string cipher, string data)
        {
            if (cipher.IsEmpty())
            {
                Log.Error("No cipher");
                return null;
            }

            if (data.IsEmpty())
            {
                Log.Error("No data.");
                return null;
            }

            try
            {
                // decode
                byte[] compressedData = Convert.FromBase64String(GetBase64StringFromUrlFriendlyBase64String(data));
                if (compressedData == null || compressedData.Length == 0)
                {
                    Log.Error("Could not decode data.");
                    return null;
                }

                // decompress
                byte[] encryptedData = DecompressUsingZlib(compressedData);
                if (encryptedData == null || encryptedData.Length == 0)
                {
                    Log.Error("Could not decompress data.");
                    return null;
                }

                compressedData = null;

                // decrypt
                if (!Encryption.DecryptDataUsingBlowfishEncryption(cipher, encryptedData))
                {
                    Log.Error("Could not decrypt data.");
                    return null;
                }

                return encryptedData;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// When isNullTerminated is true, the decrypted bytes must end in a zero byte, and the
        /// string is built from all bytes before it. For example, {0x68, 0x69, 0x00} gives "hi",
        /// while {0x68, 0x69} is rejected with null. When it is false, every byte is decoded.
        /// </summary>
        public static string DecodeDataFromBase64UncompressItAndDecrpytItToString(string cipher, string data, bool isNullTerminated = true)
        {
            byte[] decryptedData = DecodeDataFromBase64UncompressItAndDecrpytIt(cipher, data);

            if (decryptedData == null)
            {
                return null;
            }

            if (isNullTerminated)
            {
                if (decryptedData.Length < 1)
                {
                    Log.Error("No bytes.");
                    return null;
                }

                if (decryptedData[decryptedData.Length - 1] != 0)
                {
                    Log.Error("Not null terminated.");
                    return null;
                }
            }

            try
            {
                return System.Text.Encoding.UTF8.GetString(decryptedData, 0, decryptedData.Length - (isNullTerminated ? 1 : 0));
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Handles text that holds zlib data in remapped Base64 with no encryption layer: only the
        /// decode and inflate steps run.
        /// </summary>
        public static byte[] DecodeDataFromBase64AndUncompressIt(string data)
        {
            if (data.IsEmpty())
            {
                Log.Error("No data.");
                return null;
            }

            try
            {
                // decode
                byte[] compressedData = Convert.FromBase64String(GetBase64StringFromUrlFriendlyBase64String(data));
                if (compressedData == null || compressedData.Length == 0)
                {
                    Log.Error("Could not decode data.");
                    return null;
                }

                // decompress
                byte[] rawData = DecompressUsingZlib(compressedData);
                if (rawData == null || rawData.Length == 0)
                {
                    Log.Error("Could not decompress data.");
                    return null;
                }

                return rawData;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// There is no terminator check here: all inflated bytes go to the UTF-8 decoder, so a
        /// trailing zero byte would stay in the string as '\0'.
        /// </summary>
        public static string DecodeDataFromBase64AndUncompressItToString(string data)
        {
            byte[] rawData = DecodeDataFromBase64AndUncompressIt(data);
            if (rawData == null)
            {
                return null;
            }

            try
            {
                return System.Text.Encoding.UTF8.GetString(rawData, 0, rawData.Length);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Normalises typed Base32 text. Lower-case letters are upper-cased, '1' and 'L' both
        /// become 'I', and any character not found among the first 32 entries of
        /// Base32Encoding.CharMapData is dropped. Returns an empty string rather than null when no
        /// character survives.
        /// </summary>
        public static string TrimBase32String(string str)
        {
            if (str == null)
            {
                Log.ErrorBadParameters();
                return null;
            }

            string trimmedStr = "";

            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];

                if (ch >= 'a' && ch <= 'z')
                {
                    // Shifts by the distance between 'a' and 'A'; for example, 'q' (113) - 'a'
                    // (97) + 'A' (65) = 81, which is 'Q'.
                    ch = (char)(ch - 'a' + 'A');
                }

                // based on charmapData; 1 means L means I
                if (ch == '1' || ch == 'L')
                {
                    // This runs after upper-casing, so a lower-case 'l' is caught here too.
                    ch = 'I';
                }

                for (int j = 0; j < 32; j++)
                {
                    if (ch == Base32Encoding.CharMapData[j])
                    {
                        trimmedStr += ch;
                        // Setting j to 32 ends the scan at the first match, so each input
                        // character is appended at most once.
                        j = 32;
                    }
                }
            }

            return trimmedStr;
        }

        /// <summary>
        /// Base32 version of the decode, inflate, decrypt chain. The input is normalised by
        /// TrimBase32String first, and if nothing is left, null is returned without logging. Only
        /// the Base32 decode sits in a try; its exception is logged, and the null check after it
        /// reports the failure.
        /// </summary>
        public static byte[] DecodeDataFromBase32UncompressItAndDecrpytIt(string cipher, string str)
        {
            if (cipher.IsEmpty())
            {
                Log.Error("No cipher");
                return null;
            }

            if (str == null || str.IsEmpty())
            {
                Log.Error("No data.");
                return null;
            }

            string trimmedStr = TrimBase32String(str);
            if (trimmedStr.IsEmpty())
            {
                return null;
            }

            byte[] compressedData = null;

            try
            {
                // decode
                compressedData = Base32Encoding.ToBytes(trimmedStr);
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }

            if (compressedData == null || compressedData.Length == 0)
            {
                Log.Error("Could not decode from base 32");
                return null;
            }

            trimmedStr = null;

            // decompress
            byte[] encryptedData = DecompressUsingZlib(compressedData);
            if (encryptedData == null || encryptedData.Length == 0)
            {
                Log.Error("Could not inflate data.");
                return null;
            }

            // The inflated buffer is decrypted in place and is itself the return value.
            compressedData = null;

            // decrypt
            if (!Encryption.DecryptDataUsingBlowfishEncryption(cipher, encryptedData))
            {
                Log.Error("Could not decrpyt data.");
                encryptedData = null;
                return null;
            }

            return encryptedData;
        }

        /// <summary>
        /// Encrypts and writes remapped Base64 with no compression step;
        /// DecodeDataFromBase64AndDecrpytIt reverses it. The input is copied first so the
        /// encryption writes into a private buffer.
        /// </summary>
        public static string EncryptAndEncodeToBase64Data(string cipher, byte[] data)
        {
            if (cipher.IsEmpty())
            {
                Log.Error("No cipher");
                return null;
            }

            if (data == null || data.Length == 0)
            {
                Log.Error("No data.");
                return null;
            }

            try
            {
                // encrypt
                byte[] encryptedData = new byte[data.Length];
                Buffer.BlockCopy(data, 0, encryptedData, 0, data.Length);

                if (!Encryption.EncryptDataUsingBlowfishEncryption(cipher, encryptedData))
                {
                    Log.Error("Could not encrypt data.");
                    return null;
                }

                // encode
                string base64Data = Convert.ToBase64String(encryptedData);
                if (base64Data == null)
                {
                    Log.Error("Could not convert data to base64.");
                    return null;
                }

                return GetUrlFriendlyBase64StringFromBase64String(base64Data);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        public static string EncryptAndEncodeToBase64Data(string cipher, string data)
        {
            try
            {
                // Builds the ASCII bytes plus zero terminator the same way as
                // EncryptCompressAndEncodeAsciiStringToBase64Data, so
                // DecodeDataFromBase64AndDecrpytItToString can find and strip that final zero.
                byte[] dataBytes = new byte[data.Length + 1];

                System.Text.Encoding.ASCII.GetBytes(data, 0, data.Length, dataBytes, 0);

                return EncryptAndEncodeToBase64Data(cipher, dataBytes);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Undoes the remap, Base64-decodes, then decrypts the decoded array in place and returns
        /// that array.
        /// </summary>
        public static byte[] DecodeDataFromBase64AndDecrpytIt(string cipher, string data)
        {
            if (cipher.IsEmpty())
            {
                Log.Error("No cipher");
                return null;
            }

            if (data.IsEmpty())
            {
                Log.Error("No data.");
                return null;
            }


            try
            {
                // decode
                byte[] encryptedData = Convert.FromBase64String(GetBase64StringFromUrlFriendlyBase64String(data));
                if (encryptedData == null || encryptedData.Length == 0)
                {
                    Log.Error("Could not decode data.");
                    return null;
                }

                // decrypt
                if (!Encryption.DecryptDataUsingBlowfishEncryption(cipher, encryptedData))
                {
                    Log.Error("Could not decrypt data.");
                    return null;
                }

                return encryptedData;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Unlike the uncompressing string decoder, this one always requires the terminator. A last
        /// byte other than zero fails with null; otherwise the bytes before it are read as UTF-8.
        /// </summary>
        public static string DecodeDataFromBase64AndDecrpytItToString(string cipher, string data)
        {
            byte[] decryptedData = DecodeDataFromBase64AndDecrpytIt(cipher, data);

            if (decryptedData == null)
            {
                return null;
            }

            if (decryptedData.Length < 1)
            {
                Log.Error("No bytes.");
                return null;
            }

            if (decryptedData[decryptedData.Length - 1] != 0)
            {
                Log.Error("Not null terminated.");
                return null;
            }


            try
            {
                return System.Text.Encoding.UTF8.GetString(decryptedData, 0, decryptedData.Length - 1);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Plain Base64 plus remap, with only the Base64 call inside the try; for the same bytes it
        /// gives the same text as EncodeToBase64Data.
        /// </summary>
        public static string EncodeDataToWebFriendlyBase64Text(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                Log.Error("No data.");
                return null;
            }


            string s;

            try
            {
                // encode
                string base64Data = Convert.ToBase64String(data);
                s = base64Data;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }


            return GetUrlFriendlyBase64StringFromBase64String(s);
        }

        /// <summary>
        /// Converts through Utilities.AsciiStringToByteArray rather than the zero-padded buffer
        /// used elsewhere, so this method appends no terminator itself;
        /// DecodeStringFromUrlFriendlyBase64Text is its counterpart.
        /// </summary>
        public static string EncodeStringToWebFriendlyBase64Text(string text)
        {
            if (text == null || text.Length == 0)
            {
                Log.Error("No text");
                return null;
            }

            byte[] data = Utilities.AsciiStringToByteArray(text);
            if (data == null || data.Length == 0)
            {
                Log.Error("No data");
                return null;
            }

            return EncodeDataToWebFriendlyBase64Text(data);
        }

        /// <summary>
        /// Returns null for empty input or invalid Base64. An empty decoded array, though, is
        /// logged and returned as it is, so callers test both null and length.
        /// </summary>
        public static byte[] DecodeDataFromUrlFriendlyBase64Text(string base64WebText)
        {
            if (base64WebText == null || base64WebText.Length == 0)
            {
                Log.Error("No data.");
                return null;
            }


            string str = GetBase64StringFromUrlFriendlyBase64String(base64WebText);

            byte[] returnvalue;

            try
            {
                // decode
                returnvalue = Convert.FromBase64String(str);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }

            if (returnvalue == null || returnvalue.Length == 0)
            {
                Log.Error("No decoded data.");
                return returnvalue;
            }

            return returnvalue;
        }

        public static string DecodeStringFromUrlFriendlyBase64Text(string text)
        {
            if (text == null || text.Length == 0)
            {
                Log.Error("No text");
                return null;
            }

            // Null and empty decode results are handled alike here before the bytes are turned
            // back into text with Utilities.ByteArrayToAsciiString.
            byte[] data = DecodeDataFromUrlFriendlyBase64Text(text);
            if (data == null || data.Length == 0)
            {
                Log.Error("No data");
                return null;
            }

            return Utilities.ByteArrayToAsciiString(data);
        }

        #endregion

        #region Encryption and Compression for Binary

        // compression
        public static byte[] EncryptAndCompressData(string cipher, byte[] data, bool showWarningIfNoCompressionDone = true)
        {
            // Runs the same encrypt-then-deflate steps as EncryptCompressAndEncodeToBase64Data,
            // but returns the zlib bytes directly without Base64; UncompressDataAndDecrpytIt
            // reverses it.
            if (cipher.IsEmpty())
            {
                Log.Error("No cipher");
                return null;
            }

            if (data == null || data.Length == 0)
            {
                Log.Error("No data.");
                return null;
            }

            try
            {
                // encrypt
                byte[] encryptedData = new byte[data.Length];
                Buffer.BlockCopy(data, 0, encryptedData, 0, data.Length);

                if (!Encryption.EncryptDataUsingBlowfishEncryption(cipher, encryptedData))
                {
                    Log.Error("Could not encrpyt data.");
                    return null;
                }

                // compress
                byte[] compressedData = CompressUsingZlib(encryptedData);
                if (compressedData == null || compressedData.Length == 0)
                {
                    Log.Error("Could not deflate data.");
                    return null;
                }

                encryptedData = null;

                return compressedData;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Deflate only; UncompressData and UncompressDataToString read the result back.
        /// </summary>
        public static byte[] CompressData(byte[] data, bool showWarningIfNoCompressionDone = true)
        {
            if (data == null || data.Length == 0)
            {
                Log.Error("No data.");
                return null;
            }

            try
            {
                // compress
                byte[] compressedData = CompressUsingZlib(data);
                if (compressedData == null || compressedData.Length == 0)
                {
                    Log.Error("Could not deflate data.");
                    return null;
                }

                return compressedData;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Needs no try of its own because DecompressUsingZlib already catches and returns null for
        /// corrupt input. An inflate that yields zero bytes is also treated as failure.
        /// </summary>
        public static byte[] UncompressData(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                Log.Error("No data.");
                return null;
            }

            // decompress
            byte[] decompressedData = DecompressUsingZlib(data);
            if (decompressedData == null || decompressedData.Length == 0)
            {
                Log.Error("Could not inflate data.");
                return null;
            }

            return decompressedData;
        }

        public static string UncompressDataToString(byte[] data)
        {
            byte[] decompressedData = UncompressData(data);
            if (decompressedData == null)
            {
                return null;
            }

            try
            {
                // All inflated bytes are decoded as UTF-8, with no terminator handling.
                return System.Text.Encoding.UTF8.GetString(decompressedData, 0, decompressedData.Length);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Inflates first and then decrypts the inflated buffer in place, the reverse of
        /// EncryptAndCompressData's order; the array returned is that same buffer.
        /// </summary>
        public static byte[] UncompressDataAndDecrpytIt(string cipher, byte[] data)
        {
            if (cipher.IsEmpty())
            {
                Log.Error("No cipher");
                return null;
            }

            if (data == null || data.Length == 0)
            {
                Log.Error("No data.");
                return null;
            }

            // decompress
            byte[] decompressedData = DecompressUsingZlib(data);
            if (decompressedData == null || decompressedData.Length == 0)
            {
                Log.Error("Could not inflate data.");
                return null;
            }

            // decrypt
            if (!Encryption.DecryptDataUsingBlowfishEncryption(cipher, decompressedData))
            {
                Log.Error("Could not decrpyt data.");
                return null;
            }

            return decompressedData;
        }

        #endregion

        #endregion

        #endregion

        #region Compression methods

        #region Zlib class

        /// <summary>
        /// ZlibStream.CompressBuffer writes a zlib-framed stream (two-byte header, deflate data,
        /// Adler-32 checksum) rather than raw deflate, so the reader must also expect zlib framing.
        /// Exceptions are logged and become null, which callers check along with empty output.
        /// </summary>
        private static byte[] CompressUsingZlib(byte[] input)
        {
            try
            {
                return ZlibStream.CompressBuffer(input);
            }
            catch(Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// UncompressBuffer throws on data that is not a valid zlib stream, such as corrupted or
        /// raw-deflate input. The exception is logged and null is returned, so every caller sees
        /// that failure as null.
        /// </summary>
        private static byte[] DecompressUsingZlib(byte[] input)
        {
            try
            {
                return ZlibStream.UncompressBuffer(input);
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        #endregion

        #endregion
    }
}

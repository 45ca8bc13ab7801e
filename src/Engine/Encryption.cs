/*
 * Derives a 16-byte AES key from a short password and uses it to encrypt byte arrays in AES
 * counter mode. Each result carries a fresh random 16-byte counter block as a prefix, so
 * decryption can rebuild the same keystream. Text, base64, struct, binary-serialized, JSON and
 * compressed-JSON helpers turn their input into bytes, pass it through Encrypt and write it with
 * the project's File type; the read helpers reverse that path through Decrypt. The key and setup
 * flag set by Init are shared by every instance method, so Init must succeed, directly or through
 * the constructor, before any of them returns data. The static Blowfish and JSON compression
 * helpers do not use that key.
 */
using Simias.Encryption;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Engine
{
    /// <summary>
    /// Holds one AES key per instance; every encrypt or decrypt path ends in Encrypt or Decrypt,
    /// which both depend on the state that Init sets.
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// Set only by a successful Init; Encrypt and Decrypt return null while it is false.
        /// </summary>
        private bool _setup = false;
        /// <summary>
        /// AES key: one byte per password character, zero-filled up to 16 bytes. It is read by
        /// EncryptStream and DecryptStream.
        /// </summary>
        private byte[] _mainKey = new byte[MAIN_KEY_LEN];
        /// <summary>
        /// Number of bytes Encrypt adds, namely the random counter prefix. A stored record is the
        /// plaintext length plus this: 100 bytes of data give a 116-byte record. Read and
        /// size-check methods add it to the expected plaintext size, so it has to stay equal to
        /// MAIN_IV_LEN.
        /// </summary>
        public const int EXTRA_FILE_SIZE = 16;
        /// <summary>
        /// Maximum password length and also the key length in bytes; a 16-byte key selects AES-128.
        /// </summary>
        private const int MAIN_KEY_LEN = 16;
        /// <summary>
        /// Length of the random prefix; AesCtrTransform throws unless it equals the 16-byte AES
        /// block size.
        /// </summary>
        private const int MAIN_IV_LEN = 16;
        private const int AES_BLOCK_SIZE = 512;

        /// <summary>
        /// Size of the zeroed IV array handed to CreateEncryptor in AesCtrTransform.
        /// </summary>
        private const int AES_KEY_SIZE = 16;
        /// <summary>
        /// With newFormat, each ASCII byte of the password is lowered by 2 before it becomes the
        /// key, so "c" (99) turns into "a" (97); otherwise the password is used unchanged. The bool
        /// returned by Init is dropped here, so callers learn of a rejected password only through
        /// IsSetup.
        /// </summary>
        public Encryption(string passwd, bool newFormat)
        {
            if (newFormat)
            {
                // Encoding.ASCII replaces any character above 127 with '?' (63), which the shift
                // below then turns into '=' (61).
                byte[] encodedPasswd = Encoding.ASCII.GetBytes(passwd);
                for (int i = 0; i < encodedPasswd.Length; i++)
                {
                    encodedPasswd[i] -= (byte)2;
                }
                string newPasswd = Encoding.ASCII.GetString(encodedPasswd);
                Init(newPasswd);
            }
            else
            {
                Init(passwd);
            }
        }

        public bool IsSetup()
        {
            return _setup;
        }

        /// <summary>
        /// Accepts 1 to 16 characters. On rejection it returns before the key is touched, so a key
        /// from an earlier successful call stays in force. Each character becomes one key byte and
        /// the unused tail stays zero: "abc" gives 97, 98, 99 followed by thirteen zero bytes.
        /// </summary>
        public bool Init(string passwd)
        {
            // passwd should not be null or empty string
            // passwd should not be longer than MAIN_KEY_LEN 

            if (passwd == null || passwd.IsEmpty() || passwd.Length > MAIN_KEY_LEN)
            {
                Log.Error("Invalid password");
                return false;
            }

            // zero mainKey

            for (int i = 0; i < MAIN_KEY_LEN; i++)
            {
                // The zeroing matters when Init is called again with a shorter password. Without
                // it, "abcdef" followed by "ab" would leave "cdef" in key positions 2 to 5.
                _mainKey[i] = 0;
            }

            // assign password to mainKey

            for (int i = 0; i < passwd.Length; i++)
            {
                _mainKey[i] = Convert.ToByte(passwd[i]);
            }

            // mark that we have been setup

            _setup = true;

            return true;
        }

        /// <summary>
        /// The output is 16 random bytes followed by ciphertext of the same length as data, because
        /// counter mode adds no padding: 10 bytes in, 26 out. Returns null when setup is missing,
        /// when the input is null or empty, or on any exception.
        /// </summary>
        public byte[] Encrypt(byte[] data)
        {
            if (!_setup)
            {
                Log.Error("Encryption not setup");
                return null;
            }

            if (data == null || data.Length == 0)
            {
                Log.Error("Invalid data");
                return null;
            }

            try
            {
                // initialize ivData to a nounce of MAIN_IV_LEN bytes

                byte[] ivData = new byte[MAIN_IV_LEN];
                // A new random counter on each call makes two encryptions of the same data produce
                // different output. Decrypt recovers the counter from the prefix.
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(ivData);
                }

                // encrypt `data` using ivData

                byte[] encryptedData = EncryptStream(data, ivData);

                // create finalData which is ivData + encryptedData

                byte[] finalData = new byte[MAIN_IV_LEN + encryptedData.Length];
                // The prefix has to come first because Decrypt takes the first MAIN_IV_LEN bytes
                // as the counter.
                Buffer.BlockCopy(ivData, 0, finalData, 0, ivData.Length);
                Buffer.BlockCopy(encryptedData, 0, finalData, MAIN_IV_LEN, encryptedData.Length);

                return finalData;
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                return null;
            }
        }

        /// <summary>
        /// Undoes Encrypt's layout. Input shorter than 16 bytes makes Buffer.BlockCopy throw
        /// ArgumentException, which the catch turns into null. Input of exactly 16 bytes yields an
        /// empty array, because the transform loop never runs.
        /// </summary>
        public byte[] Decrypt(byte[] data)
        {
            if (!_setup)
            {
                Log.Error("Encryption not setup");
                return null;
            }

            if (data == null || data.Length == 0)
            {
                Log.Error("Invalid data");
                return null;
            }

            try
            {
                // get ivData from data

                byte[] ivData = new byte[MAIN_IV_LEN];
                Buffer.BlockCopy(data, 0, ivData, 0, ivData.Length);

                // get encryptedData from data

                byte[] encryptedData = new byte[data.Length - MAIN_IV_LEN];
                // The ciphertext is everything after the prefix; a 26-byte input leaves 10 bytes
                // here.
                Buffer.BlockCopy(data, MAIN_IV_LEN, encryptedData, 0, encryptedData.Length);

                // decrypt encryptedData using ivData

                return DecryptStream(encryptedData, ivData);
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                return null;
            }
        }

        /// <summary>
        /// Converts the string to UTF-8 bytes with the Utilities helper, then encrypts them;
        /// returns null when Encrypt fails.
        /// </summary>
        public byte[] EncryptText(string text)
        {
            return Encrypt(Utilities.UTF8StringToByteArray(text, true));
        }

        /// <summary>
        /// Expects output from EncryptText. It decodes with the same true flag that EncryptText
        /// encodes with, so the two helpers must change together. Returns null if decryption fails.
        /// </summary>
        public string DecryptText(byte[] encryptedText)
        {
            byte[] data = Decrypt(encryptedText);
            if (data == null)
            {
                return null;
            }

            string text = Utilities.ByteArrayToUTF8String(data, true);
            return text;
        }

        /// <summary>
        /// Runs text to UTF-8 bytes, then Encrypt, then base64. With makeWebFriendly the base64
        /// also passes through Compression's URL-friendly conversion, and
        /// DecodeTextFromBase64AndDecryptIt must then be called with isWebFriendly true to undo
        /// that step.
        /// </summary>
        public string EncryptTextAndEncodeItToBase64(string text, bool makeWebFriendly)
        {
            byte[] encryptedText = Encrypt(Utilities.UTF8StringToByteArray(text, true));
            if (encryptedText == null)
            {
                return null;
            }

            string base64String = Convert.ToBase64String(encryptedText);
            if (base64String == null)
            {
                Log.Error("Could not convert data to base64.");
                return null;
            }

            if (makeWebFriendly)
            {
                return Compression.GetUrlFriendlyBase64StringFromBase64String(base64String);
            }

            return base64String;
        }

        /// <summary>
        /// Reverses EncryptTextAndEncodeItToBase64 step by step. Invalid base64 makes
        /// Convert.FromBase64String throw FormatException, and the catch turns that, like any other
        /// exception here, into null.
        /// </summary>
        public string DecodeTextFromBase64AndDecryptIt(string encryptedText, bool isWebFriendly)
        {
            try
            {
                string base64String;
                if (isWebFriendly)
                {
                    base64String = Compression.GetBase64StringFromUrlFriendlyBase64String(encryptedText);
                }
                else
                {
                    base64String = encryptedText;
                }

                byte[] data = Convert.FromBase64String(base64String);
                // An empty input string decodes to zero bytes, which this length check rejects.
                if (data == null || data.Length == 0)
                {
                    Log.Error("Could not decode data.");
                    return null;
                }

                string text = Utilities.ByteArrayToUTF8String(Decrypt(data), true);
                return text;
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                return null;
            }
        }

        /// <summary>
        /// Wraps the plaintext in memory streams so AesCtrTransform can work through it byte by
        /// byte, using the key from Init and the caller's counter block. The output is the same
        /// length as the input.
        /// </summary>
        private byte[] EncryptStream(byte[] plain, byte[] IV)
        {
            using (MemoryStream inputStream = new MemoryStream(plain))
            {
                using (MemoryStream outputStream = new MemoryStream())
                {
                    AesCtrTransform(_mainKey, IV, inputStream, outputStream, true);
                    outputStream.Flush();
                    return outputStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Counter mode XORs with the same keystream in both directions, so decryption is the same
        /// AesCtrTransform call with the same key, counter and little-endian flag. If the flag
        /// differed from EncryptStream's, only the first 16 bytes would decode, because the
        /// counters differ from the second block onward.
        /// </summary>
        private byte[] DecryptStream(byte[] encrypted, byte[] IV)
        {
            using (MemoryStream inputStream = new MemoryStream(encrypted))
            {
                using (MemoryStream outputStream = new MemoryStream())
                {
                    AesCtrTransform(_mainKey, IV, inputStream, outputStream, true);
                    outputStream.Flush();
                    return outputStream.ToArray();
                }
            }
        }

        #region C#-style file operations
        /// <summary>
        /// Encrypts the data and writes it to an already open File. The caller keeps ownership of
        /// the File and must close it. The bytes passed on are data.Length + EXTRA_FILE_SIZE, so
        /// ReadBytes(file, data.Length) matches them.
        /// </summary>
        public bool WriteBytes(File file, byte[] data)
        {
            if (file == null)
            {
                Log.ErrorBadParameters();
                return false;
            }

            if (data == null || data.Length == 0)
            {
                Log.ErrorBadParameters();
                return false;
            }

            byte[] encryptedData = Encrypt(data);
            if (encryptedData == null)
            {
                return false;
            }

            if (!file.WriteBytes(encryptedData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Whole-file variant. File.WriteBytesToFile receives the encrypted bytes, so there is no
        /// File object to close.
        /// </summary>
        public bool WriteBytes(string fileName, byte[] data)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            if (data == null || data.Length == 0)
            {
                Log.ErrorBadParameters();
                return false;
            }

            byte[] encryptedData = Encrypt(data);
            if (encryptedData == null)
            {
                return false;
            }

            if (!File.WriteBytesToFile(fileName, encryptedData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the file before serializing, so each later failure closes and deletes it and
        /// leaves no empty or partial file behind. ReadStruct reads it back, expecting the
        /// structure size plus EXTRA_FILE_SIZE bytes.
        /// </summary>
        public bool WriteStruct<T>(string fileName, T structure) where T : struct
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            File file = new File();
            if (!file.CreateFile(fileName))
            {
                return false;
            }

            byte[] data = Utilities.StructureToByteArray(structure);
            if (data == null)
            {
                file.Close();
                File.Delete(fileName);
                return false;
            }

            byte[] encryptedData = Encrypt(data);
            if (encryptedData == null)
            {
                file.Close();
                File.Delete(fileName);
                return false;
            }

            if (!file.WriteBytes(encryptedData))
            {
                file.Close();
                File.Delete(fileName);
                return false;
            }

            file.Close();
            return true;
        }


        /// <summary>
        /// Writes to a File the caller owns and leaves it open. Nothing is closed or deleted on
        /// failure.
        /// </summary>
        public bool WriteStruct<T>(File file, T structure) where T : struct
        {
            if (file == null)
            {
                Log.ErrorBadParameters();
                return false;
            }

            byte[] data = Utilities.StructureToByteArray(structure);
            if (data == null)
            {
                return false;
            }

            byte[] encryptedData = Encrypt(data);
            if (encryptedData == null)
            {
                return false;
            }

            if (!file.WriteBytes(encryptedData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Serializes and encrypts before the file is created, so a failure in either step leaves
        /// the file system untouched. The null check only rejects null references; for a
        /// non-nullable value type T the comparison is always false.
        /// </summary>
        public bool WriteBinary<T>(string fileName, T data)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            if (data == null)
            {
                Log.ErrorBadParameters();
                return false;
            }

            byte[] rawData = Utilities.ObjectToByteArray<T>(data);
            if (rawData == null)
            {
                return false;
            }

            byte[] encryptedData = Encrypt(rawData);
            if (encryptedData == null)
            {
                return false;
            }

            File file = new File();
            if (!file.CreateFile(fileName))
            {
                return false;
            }

            if (!file.WriteBytes(encryptedData))
            {
                file.Close();
                return false;
            }

            file.Close();
            return true;
        }

        public bool WriteBinary<T>(string cloudContainerName, string fileName, T data)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            return WriteBinary<T>(fileName, data);
        }

        /// <summary>
        /// Same steps as the file-name overload, but it writes to a caller-owned File and leaves it
        /// open.
        /// </summary>
        public bool WriteBinary<T>(File file, T data)
        {
            if (file == null)
            {
                Log.ErrorBadParameters();
                return false;
            }

            if (data == null)
            {
                Log.ErrorBadParameters();
                return false;
            }

            byte[] rawData = Utilities.ObjectToByteArray<T>(data);
            if (rawData == null)
            {
                return false;
            }

            byte[] encryptedData = Encrypt(rawData);
            if (encryptedData == null)
            {
                return false;
            }

            if (!file.WriteBytes(encryptedData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// size is the plaintext length. The method reads size + 16 bytes to take in the counter
        /// prefix (64 becomes 80), and Decrypt strips the prefix again. The File stays open for the
        /// caller.
        /// </summary>
        public byte[] ReadBytes(File file, int size)
        {
            if (file == null)
            {
                Log.ErrorBadParameters();
                return null;
            }

            if (size <= 0)
            {
                Log.ErrorBadParameters();
                return null;
            }

            byte[] encryptedData = file.ReadBytes(size + EXTRA_FILE_SIZE);
            if (encryptedData == null)
            {
                return null;
            }

            return Decrypt(encryptedData);
        }

        /// <summary>
        /// Opens the file, reads size + 16 bytes and closes the file before decrypting, so the file
        /// is closed on every path after OpenFile succeeds.
        /// </summary>
        public byte[] ReadBytes(string fileName, int size)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return null;
            }

            File file = new File();
            if (!file.OpenFile(fileName))
            {
                return null;
            }

            byte[] encryptedData = file.ReadBytes(size + EXTRA_FILE_SIZE);
            if (encryptedData == null)
            {
                file.Close();
                return null;
            }

            file.Close();

            return Decrypt(encryptedData);
        }

        /// <summary>
        /// Takes the byte count from the struct's current value through GetStructureSize, reads
        /// that many bytes plus the prefix, decrypts them and unpacks the result into structure at
        /// offset 0. structure is only written at that last step, so on any earlier failure it
        /// keeps the value it came in with.
        /// </summary>
        public bool ReadStruct<T>(File file, ref T structure) where T : struct
        {
            if (file == null)
            {
                Log.ErrorBadParameters();
                return false;
            }

            int? size = Utilities.GetStructureSize(structure);
            if (size == null)
            {
                return false;
            }

            byte[] encryptedData = file.ReadBytes((int)size + EXTRA_FILE_SIZE);
            if (encryptedData == null)
            {
                return false;
            }

            byte[] data = Decrypt(encryptedData);
            if (data == null)
            {
                return false;
            }

            if (!Utilities.ByteArrayToStructure<T>(data, ref structure, 0))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The caller supplies the size because there is no instance here to measure. Bad arguments
        /// or any failure give null through T?. Only the file read is awaited; decryption runs
        /// synchronously after it.
        /// </summary>
        public async Task<T?> ReadStructAsync<T>(File file, int? structureSize) where T : struct
        {
            if (file == null || structureSize == null || structureSize <= 0)
            {
                Log.ErrorBadParameters();
                return null;
            }

            byte[] encryptedData = await file.ReadBytesAsync((int)structureSize + EXTRA_FILE_SIZE);
            if (encryptedData == null)
            {
                return null;
            }

            byte[] data = Decrypt(encryptedData);
            if (data == null)
            {
                return null;
            }

            return Utilities.ByteArrayToStructure<T>(data, 0);
        }


        /// <summary>
        /// Same steps as the File overload, but the method opens the file itself and closes it
        /// before decrypting.
        /// </summary>
        public bool ReadStruct<T>(string fileName, ref T structure) where T : struct
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            int? size = Utilities.GetStructureSize(structure);
            if (size == null)
            {
                return false;
            }

            File file = new File();
            if (!file.OpenFile(fileName))
            {
                return false;
            }

            byte[] encryptedData = file.ReadBytes((int)size + EXTRA_FILE_SIZE);
            if (encryptedData == null)
            {
                file.Close();
                return false;
            }

            file.Close();

            byte[] data = Decrypt(encryptedData);
            if (data == null)
            {
                return false;
            }

            if (!Utilities.ByteArrayToStructure<T>(data, ref structure, 0))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the whole file, so no size is needed, then decrypts and deserializes it. This is
        /// the counterpart of WriteBinary. Each failure returns default(T).
        /// </summary>
        public T ReadBinary<T>(string fileName)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return default(T);
            }

            byte[] encryptedData = File.ReadAllBytes(fileName);
            if (encryptedData == null)
            {
                return default(T);
            }

            byte[] rawData = Decrypt(encryptedData);
            if (rawData == null)
            {
                return default(T);
            }

            return Utilities.ByteArrayToObject<T>(rawData);
        }

        /// <summary>
        /// Asynchronous counterpart of ReadBinary; only the file read is awaited.
        /// </summary>
        public async Task<T> ReadBinaryAsync<T>(string fileName)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return default(T);
            }

            byte[] encryptedData = await File.ReadAllBytesAsync(fileName);
            if (encryptedData == null)
            {
                return default(T);
            }

            byte[] rawData = Decrypt(encryptedData);
            if (rawData == null)
            {
                return default(T);
            }

            return Utilities.ByteArrayToObject<T>(rawData);
        }

        public T ReadBinary<T>(string cloudContainerName, string fileName)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return default(T);
            }

            byte[] encryptedData = File.ReadAllBytes(fileName);
            if (encryptedData == null)
            {
                return default(T);
            }

            byte[] rawData = Decrypt(encryptedData);
            if (rawData == null)
            {
                return default(T);
            }

            return Utilities.ByteArrayToObject<T>(rawData);
        }
        #endregion

        #region JSON methods
        /// <summary>
        /// Serializes with File.JsonConvertEx and then calls EncryptText, so the result is
        /// counter-prefixed ciphertext of the UTF-8 JSON. Serializer exceptions are logged and give
        /// null.
        /// </summary>
        public byte[] EncrpytJson<T>(T objectToWrite)
        {
            if (objectToWrite == null)
            {
                Log.ErrorBadParameters();
                return null;
            }

            try
            {
                string serializedObject = File.JsonConvertEx.SerializeObject<T>(objectToWrite);
                return EncryptText(serializedObject);
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                return null;
            }
        }

        /// <summary>
        /// readOk is set to false first so every early return reports failure. It is set to true
        /// just before deserializing and reset in the catch, so it ends true whenever
        /// DeserializeObject does not throw.
        /// </summary>
        public T DecryptJson<T>(byte[] bytes, out bool readOk)
        {
            readOk = false;

            if (bytes == null)
            {
                Log.ErrorBadParameters();
                return default(T);
            }

            string serializedObject = DecryptText(bytes);
            if (serializedObject.IsEmpty())
            {
                return default(T);
            }

            try
            {
                readOk = true;
                return JsonConvert.DeserializeObject<T>(serializedObject);
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                readOk = false;
                return default(T);
            }
        }
        /// <summary>
        /// Writes the encrypted JSON as a whole file; ReadJson reads it back.
        /// </summary>
        public bool WriteJson<T>(string fileName, T objectToWrite)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            byte[] encryptedData = EncrpytJson(objectToWrite);
            if (encryptedData == null)
            {
                return false;
            }

            if (!File.WriteBytesToFile(fileName, encryptedData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asynchronous counterpart of WriteJson; serialization and encryption run synchronously
        /// and only the file write is awaited.
        /// </summary>
        public async Task<bool> WriteJsonAsync<T>(string fileName, T objectToWrite)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            byte[] encryptedData = EncrpytJson(objectToWrite);
            if (encryptedData == null)
            {
                return false;
            }

            if (!await File.WriteBytesToFileAsync(fileName, encryptedData))
            {
                return false;
            }

            return true;
        }

        public bool WriteJson<T>(string cloudContainerName, string fileName, T objectToWrite)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            return WriteJson<T>(fileName, objectToWrite);
        }

        public async Task<bool> WriteJsonAsync<T>(string cloudContainerName, string fileName, T objectToWrite)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            return await WriteJsonAsync<T>(fileName, objectToWrite);
        }

        /// <summary>
        /// Reads the whole file and hands it to DecryptJson, which decides readOk. Early returns
        /// leave readOk false.
        /// </summary>
        public T ReadJson<T>(string fileName, out bool readOk)
        {
            readOk = false;

            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return default(T);
            }

            byte[] bytes = File.ReadAllBytes(fileName);
            if (bytes == null)
            {
                return default(T);
            }

            return DecryptJson<T>(bytes, out readOk);
        }

        public T ReadJson<T>(string cloudContainerName, string fileName, out bool readOk)
        {
            readOk = false;

            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return default(T);
            }

            byte[] bytes = File.ReadAllBytes(fileName);
            if (bytes == null)
            {
                return default(T);
            }

            return DecryptJson<T>(bytes, out readOk);
        }
        #endregion

        /// <summary>
        /// Returns one of three results: null when the file size cannot be read, true when the size
        /// equals dataLen + 16 exactly, and false otherwise. With dataLen 100, only a 116-byte file
        /// passes. In C#, uint plus int is computed as long, so a dataLen near uint.MaxValue does
        /// not wrap.
        /// </summary>
        public bool? CheckEncryptedFileSizeOk(string fileName, uint dataLen)
        {
            // check if file size is correct

            long? fileSize = File.GetFileSize(fileName);
            if (fileSize == null)
            {
                return null;
            }

            if (fileSize != (dataLen + EXTRA_FILE_SIZE))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Static and uses no key. The data goes through JsonConvert, then UTF-8 bytes with the
        /// false flag, then Compression.CompressData. DecompressJsonData reverses these steps with
        /// the matching false flag.
        /// </summary>
        public static byte[] CompressJsonData<T>(T data)
        {
            if (data == null)
            {
                Log.ErrorBadParameters();
                return null;
            }

            string jsonData;
            try
            {
                jsonData = JsonConvert.SerializeObject(data);
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                return null;
            }

            byte[] dataInBytes = Utilities.UTF8StringToByteArray(jsonData, false);
            if (dataInBytes == null)
            {
                return null;
            }

            return Compression.CompressData(dataInBytes, true);
        }

        /// <summary>
        /// Compression has to come before encryption, because counter-mode output looks random and
        /// barely compresses. The read path therefore decrypts first and decompresses second.
        /// </summary>
        public byte[] CompressAndEncryptJsonData<T>(T data)
        {
            byte[] compressedData = CompressJsonData(data);
            if (compressedData == null)
            {
                return null;
            }

            return Encrypt(compressedData);
        }

        /// <summary>
        /// Writes the compressed and encrypted JSON as a whole file;
        /// ReadCompressedAndEncryptedJsonData reads it back.
        /// </summary>
        public bool WriteCompressedAndEncryptedJsonData<T>(string fileName, T objectToWrite)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            byte[] data = CompressAndEncryptJsonData(objectToWrite);
            if (data == null)
            {
                return false;
            }

            if (!File.WriteBytesToFile(fileName, data))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asynchronous counterpart; only the file write is awaited.
        /// </summary>
        public async Task<bool> WriteCompressedAndEncryptedJsonDataAsync<T>(string fileName, T objectToWrite)
        {
            if (fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return false;
            }

            byte[] data = CompressAndEncryptJsonData(objectToWrite);
            if (data == null)
            {
                return false;
            }

            if (!await File.WriteBytesToFileAsync(fileName, data))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Undoes CompressJsonData. decompressedOk becomes true only after DeserializeObject
        /// returns without throwing; every earlier return leaves it false.
        /// </summary>
        public static T DecompressJsonData<T>(byte[] compressedData, out bool decompressedOk)
        {
            decompressedOk = false;

            if (compressedData == null)
            {
                Log.ErrorBadParameters();
                return default(T);
            }

            byte[] data = Compression.UncompressData(compressedData);
            if (data == null)
            {
                return default(T);
            }

            string jsonString = Utilities.ByteArrayToUTF8String(data, false);
            if (jsonString == null)
            {
                return default(T);
            }

            try
            {
                T output = JsonConvert.DeserializeObject<T>(jsonString);
                decompressedOk = true;
                return output;
            }
            catch (Exception exception)
            {
                Log.Error("Data not valid.");
                Log.Exception(exception);
                return default(T);
            }
        }
        /// <summary>
        /// A missing file gives default(T) with readOk false before any read is tried.
        /// </summary>
        public T ReadCompressedAndEncryptedJsonData<T>(string fileName, out bool readOk)
        {
            readOk = false;

            if (!File.Exists(fileName))
            {
                return default(T);
            }

            // read bytes from file

            byte[] encryptedCompressedData = Decrypt(File.ReadAllBytes(fileName));
            // Despite its name, this variable holds decrypted bytes that are still compressed.
            // Null here covers a failed decryption and also a read that produced null, because
            // Decrypt rejects null input.
            if (encryptedCompressedData == null)
            {
                return default(T);
            }

            // decompress json data

            bool ok;
            T output = DecompressJsonData<T>(encryptedCompressedData, out ok);
            if (!ok)
            {
                return default(T);
            }

            readOk = true;
            return output;
        }

        /// <summary>
        /// Enciphers in place and returns only success. The key is the ASCII bytes of a string of
        /// at least 8 characters. Blowfish works on 8-byte blocks, so only the largest multiple of
        /// 8 is processed: with 20 bytes the first 16 are enciphered and the last 4 stay unchanged.
        /// Data shorter than 8 bytes passes the check with a length of 0.
        /// </summary>
        public static bool EncryptDataUsingBlowfishEncryption(string key, byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                Log.Error("No data.");
                return false;
            }

            if (key == null || key.Length < 8)
            {
                Log.Error("Invalid key.");
                return false;
            }

            try
            {
                Blowfish blowfish = new Blowfish(Encoding.ASCII.GetBytes(key));
                int dataLenToEncrypt = (data.Length - (data.Length % 8));
                blowfish.Encipher(data, dataLenToEncrypt);
                return true;
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Mirrors the encrypt helper. It restores the data only with the same key and the same
        /// data length, so the same multiple-of-8 prefix is deciphered; trailing bytes were never
        /// changed.
        /// </summary>
        public static bool DecryptDataUsingBlowfishEncryption(string key, byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                Log.Error("No data.");
                return false;
            }

            if (key == null || key.Length < 8)
            {
                Log.Error("Invalid key.");
                return false;
            }

            try
            {
                Blowfish blowfish = new Blowfish(Encoding.ASCII.GetBytes(key));
                int dataLenToDecrypt = (data.Length - (data.Length % 8));
                blowfish.Decipher(data, dataLenToDecrypt);
                return true;
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Encrypts/Decrypts a stream using AES (in Counter Mode)
        /// </summary>
        /// <param name="key">The encryption key</param>
        /// <param name="salt">The salt/nonce value</param>
        /// <param name="inputStream">The input stream (to e.g. a file containing the data to encrypt)</param>
        /// <param name="outputStream">The output stream (e.g. to write the result back to a file)</param>
        /// <param name="useLittleEndianCounter">Whether to use a little endian counter. Mostly useful for compat mode with CryptoJS.</param>
        public static void AesCtrTransform(byte[] key, byte[] salt, Stream inputStream, Stream outputStream, bool useLittleEndianCounter)
        {
            // Initialize the AES crypto provider
            var aes = new AesManaged
            {
                Mode = CipherMode.ECB,
                Padding = PaddingMode.None
            };

            // ECB ignores the init vector, so a zeroed one is passed
            byte[] iv = new byte[AES_KEY_SIZE];

            // get the block size (convert from bits to bytes)
            int blockSize = aes.BlockSize / 8;

            // The salt is really the initial counter/nonce, and it should be
            // the same size as the block size
            if (salt.Length != blockSize)
                throw new ArgumentException(string.Format("Salt size must be same as block size " +
                    "(actual: {0}, expected: {1})", salt.Length, blockSize));

            // Clone the salt so that we don't affect caller's data
            var counter = (byte[])salt.Clone();

            // we'll generate the XOR-ing key here
            var xorMask = new Queue<byte>();

            // Create the encryptor
            var encryptor = aes.CreateEncryptor(key, iv);

            // Read input stream and process
            int b;
            // The keystream is produced lazily, one 16-byte block each time the queue runs empty.
            // A 40-byte input encrypts three counter values and uses 16, 16 and 8 mask bytes; the
            // last 8 mask bytes are never used.
            while ((b = inputStream.ReadByte()) != -1)
            {
                // Refil the xorMask if it's empty
                if (xorMask.Count == 0)
                {
                    // Encrypt the counter and XOR it with the input byte
                    var counterModeBlock = new byte[blockSize];

                    // With ECB and no padding, TransformBlock turns exactly one counter block into
                    // one keystream block and leaves counter itself unchanged.
                    encryptor.TransformBlock(
                        counter, 0, counter.Length, counterModeBlock, 0);

                    // Increment the unencrypted counter - depending on the mode used (CryptoJS or
                    // otherwise to keep compatibility with the official AES-CTR spec), we increment
                    // the counter either in the big-endian order (MSB is at index 0) or little endian (LSB is at index 0)
                    if (useLittleEndianCounter)
                    {
                        // Index 0 is incremented first and a carry moves toward higher indices:
                        // [255, 7, ...] becomes [0, 8, ...]. When every byte is 255, the loop ends
                        // with all bytes zero, so the counter wraps around.
                        for (int i = 0; i < counter.Length; i++)
                        {
                            if (++counter[i] != 0) // Increment and check for overflow
                                break;
                        }
                    }
                    else
                    {
                        // The last index is incremented first and the carry moves toward index 0:
                        // [..., 3, 255] becomes [..., 4, 0].
                        for (int i = counter.Length - 1; i >= 0; i--)
                        {
                            if (++counter[i] != 0)
                                break;
                        }
                    }

                    // Queue XORMask bytes
                    foreach (var maskByte in counterModeBlock)
                    {
                        // Queue order matches block order, so mask bytes are used in the same
                        // sequence they were encrypted in.
                        xorMask.Enqueue(maskByte);
                    }
                }

                // XOR and write to output stream
                byte mask = xorMask.Dequeue();
                // One output byte is written per input byte, so the output length equals the input
                // length. XORing again with the same mask restores the input, which is why
                // DecryptStream reuses this method.
                outputStream.WriteByte((byte)((byte)b ^ mask));
            }
        }
    }
}

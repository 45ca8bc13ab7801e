/*
 * Both storage calls only log a not-implemented error and return a failure value.
 */
namespace Engine
{
    public static class PersistentStorage
    {
        public static bool EncryptAndWriteData(string encKey, string keyPath, string keyName, byte[] data, bool useSharedLocation = false)
        {
            Log.ErrorNotImplemented();
            // False reports that nothing was written, whatever the key, path or data.
            return false;
        }

        public static byte[] ReadDataAndDecryptIt(string decKey, string keyPath, string keyName, bool showErrorIfNotFound, bool useSharedLocation = false)
        {
            Log.ErrorNotImplemented();
            // Callers get null instead of decrypted bytes, so they must check for it before use.
            return null;
        }
    }
}

/*
 * Reads, writes and deletes whole text files by name in the isolated store scoped to the current
 * user and this assembly. Each call opens its own store and disposes it before returning. No
 * handle is held between calls, so a file written by one call can be read back by the next.
 */
using System.IO;
using System.IO.IsolatedStorage;

namespace ZalnoRo.Common.Win
{
    /// <summary>
    /// Small text files in the user's isolated store for this assembly (tokens, licence keys).
    /// </summary>
    public static class IsolatedStorage
    {
        static IsolatedStorageFile GetStore()
        {
            return IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);
        }

        /// <summary>
        /// Returns null when the file does not exist.
        /// </summary>
        public static string ReadFileAsString(string fileName)
        {
            using (var store = GetStore())
            {
                if (!store.FileExists(fileName))
                    return null;
                using (var stream = new IsolatedStorageFileStream(fileName, FileMode.Open, FileAccess.Read, store))
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public static void WriteStringToFile(string fileName, string content)
        {
            using (var store = GetStore())
            using (var stream = new IsolatedStorageFileStream(fileName, FileMode.Create, FileAccess.Write, store))
            using (var writer = new StreamWriter(stream))
            {
                writer.Write(content);
            }
        }

        public static void DeleteFile(string fileName)
        {
            using (var store = GetStore())
            {
                // With the check, deleting a name that is not in the store does nothing.
                if (store.FileExists(fileName))
                    store.DeleteFile(fileName);
            }
        }
    }
}

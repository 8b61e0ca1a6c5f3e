/*
 * Stores one settings object per file as JSON through DataContractJsonSerializer, so T must be a
 * type that serializer can handle. Read returns null when the file does not exist. Write creates
 * the folder if needed and replaces any existing file.
 */
using System.IO;
using System.Runtime.Serialization.Json;

namespace ZalnoRo.Common.Backup
{
    /// <summary>
    /// Reads and writes one settings model as a JSON file in the settings folder.
    /// </summary>
    internal static class SettingsFile
    {
        public static T Read<T>(string directory, string fileName) where T : class
        {
            string path = Path.Combine(directory, fileName);
            if (!File.Exists(path))
            {
                return null;
            }
            using (var stream = File.OpenRead(path))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }

        public static void Write<T>(string directory, string fileName, T model)
        {
            // CreateDirectory does nothing when the folder already exists, so Write also works on
            // the first save.
            Directory.CreateDirectory(directory);
            using (var stream = File.Create(Path.Combine(directory, fileName)))
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(stream, model);
            }
        }
    }
}

// Stand-in for Parse .NET/Unity SDK 1.x: ParseFile, its bytes kept in $GAME_DATA/parse/files/.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Parse
{
    /// <summary>
    /// Saving writes the bytes to files/HASH-NAME (the name the server gives it); Url is then a
    /// file:// URI of that file, which the engine's WWW reads.
    /// </summary>
    public class ParseFile
    {
        private byte[] bytes;
        private bool saved;

        public ParseFile(string name, byte[] data, string mimeType = null)
        {
            Name = name;
            bytes = data;
            MimeType = mimeType;
        }

        internal ParseFile(string storedName)
        {
            Name = storedName;
            saved = true;
        }

        public string Name { get; private set; }

        public string MimeType { get; private set; }

        public Uri Url
        {
            get { return saved ? new Uri(Path.GetFullPath(Path.Combine(ParseStore.FilesDir, Name))) : null; }
        }

        public Task SaveAsync()
        {
            return ParseObject.Run(Save);
        }

        internal void Save()
        {
            if (saved)
            {
                return;
            }
            string hash = Convert.ToHexString(SHA1.HashData(bytes ?? new byte[0])).Substring(0, 16).ToLowerInvariant();
            string storedName = hash + "-" + Path.GetFileName(Name);
            lock (ParseStore.Gate)
            {
                Directory.CreateDirectory(ParseStore.FilesDir);
                File.WriteAllBytes(Path.Combine(ParseStore.FilesDir, storedName), bytes ?? new byte[0]);
            }
            Name = storedName;
            saved = true;
        }
    }
}

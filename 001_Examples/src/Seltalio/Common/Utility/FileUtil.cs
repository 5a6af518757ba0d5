using System.IO;

namespace Seltalio.Common.Utility
{
    /// <summary>
    /// Whole-file reads and writes. Save writes a temporary file beside the target and then moves
    /// it into place, so a reader never sees half a file.
    /// </summary>
    public static class FileUtil
    {
        public static byte[] Load(string path)
        {
            return File.ReadAllBytes(path);
        }

        /// <summary>
        /// Creates the folder if needed and replaces any existing file.
        /// </summary>
        public static void Save(string path, byte[] data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temporary = path + ".tmp";
            File.WriteAllBytes(temporary, data);
            File.Move(temporary, path, true);
        }
    }
}

/*
 * Reads entries of an open SharpZipLib archive in three ways: as a raw stream, as whole UTF-8
 * text, or copied to a file on disk with progress reports. Each method turns backslashes in the
 * entry name into forward slashes before the lookup, so callers can pass Windows-style relative
 * paths.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Text;

namespace MGPatcherClient.Core
{
    public class MGExtractFile
    {
        public static System.IO.Stream ExtractStream(ZipFile zf, string entry_name)
        {
            ZipEntry ze = zf.GetEntry(entry_name.Replace("\\", "/"));
            return zf.GetInputStream(ze);
        }

        public static string ExtractData(ZipFile zf, string entry_name)
        {
            ZipEntry ze = zf.GetEntry(entry_name.Replace("\\", "/"));
            Stream s = zf.GetInputStream(ze);
            // The buffer is sized from the entry's uncompressed size. The loop keeps reading
            // because one Read call may return fewer bytes than requested, and it stops early if
            // the stream ends.
            byte[] buffer = new byte[ze.Size];
            int total = 0;
            while (total < buffer.Length)
            {
                int read = s.Read(buffer, total, buffer.Length - total);
                if (read <= 0)
                    break;
                total += read;
            }
            s.Close();
            return Encoding.UTF8.GetString(buffer);
        }

        public static void ExtractFile(ZipFile zf, string entry_name, string filename, Action<float> callback)
        {
            ZipEntry ze = zf.GetEntry(entry_name.Replace("\\", "/"));
            Stream s = zf.GetInputStream(ze);

            string local_path = System.IO.Path.GetDirectoryName(filename);
            if (!System.IO.Directory.Exists(local_path))
                System.IO.Directory.CreateDirectory(local_path);

            int writeBlockSize = 4096;

            byte[] buffer = new byte[writeBlockSize];
            using (System.IO.FileStream local_file = System.IO.File.Create(filename))
            {
                // StreamUtils.Copy reports progress as a percentage at most every 100 ms, and the
                // callback receives it as a fraction, so 50 percent becomes 0.5.
                StreamUtils.Copy(s, local_file, buffer, (sender, pgs) => { callback(pgs.PercentComplete / 100f); }, TimeSpan.FromMilliseconds(100), null, entry_name, ze.Size);
            }
            s.Close();
        }
    }
}

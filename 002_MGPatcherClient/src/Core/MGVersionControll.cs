/*
 * Reads and writes version data as plain text files. A list of versions is joined with '&' into a
 * file named "version", and TranscriptVersions splits it back. A single current version is read
 * back as "start_version" when its file is missing or empty.
 */
using System.IO;
using UnityEngine;

namespace MGPatcherClient.Core
{
    public class MGVersionControll
    {
        public static string CreateVersionFile(string patchFolder, string[] versions)
        {
            StreamWriter writer = new StreamWriter(MGUtils.PathCombine(patchFolder, "version"));
            string joined = "";
            int index = 1;
            // Every entry but the last gets a '&' after it, so {"1.0","1.1","1.2"} becomes
            // "1.0&1.1&1.2"; an empty array writes an empty file.
            foreach (string version in versions)
            {
                if (index >= versions.Length)
                    joined += version;
                else
                    joined += version + "&";
                ++index;
            }
            writer.Write(joined);
            writer.Close();
            return MGUtils.PathCombine(patchFolder, "version");
        }

        public static string[] TranscriptVersions(string versionsString)
        {
            // This reverses CreateVersionFile's join; a string with no '&' yields a one-element
            // array.
            return versionsString.Split('&');
        }

        public static string LoadVersionFromFile(string path)
        {
            string version = "";
            if (File.Exists(path))
            {
                StreamReader reader = new StreamReader(path);
                version = reader.ReadToEnd();
                reader.Close();
                if (version == "")
                    version = "start_version";
            }
            else
            {
                version = "start_version";
            }
            return version;
        }

        public static void SaveVersionToFile(string path, string version)
        {
            StreamWriter writer = new StreamWriter(path);
            writer.Write(version);
            writer.Close();
        }
    }
}

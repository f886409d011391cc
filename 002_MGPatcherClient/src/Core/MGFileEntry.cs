/*
 * Builds and reads the change lists that describe a patch, and produces rsync-style binary deltas.
 * GetFolderDifference walks an old folder and a new folder, turns their paths into folder-relative
 * ones and uses MD5 hashes to classify each file as removed, added or modified.
 * FileEntryListToString writes such a list as tab-separated lines, and ParsePatchInfo reads lines
 * of that shape back. CreatePatchFor turns an old file and a new file into delta bytes that
 * rebuild the new file from the old one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using RsyncNet;
using RsyncNet.Delta;
using RsyncNet.Hash;
using RsyncNet.Libraries;
using System.Security.Cryptography;

namespace MGPatcherClient.Core
{
    public class MGFileEntry
    {
        /// <summary>
        /// One line of a patch list: a relative path, what happened to it, and the MD5 hex digests
        /// used to check the file before and after patching. Removed entries carry no digests.
        /// </summary>
        public struct FileEntry
        {
            public enum EntryType
            {
                Added,
                Modified,
                Removed
            }

            public EntryType entryType;
            public string filename;
            public string newMD5;
            public string oldMD5;

            public FileEntry(FileEntry.EntryType type, string filename, string new_md5 = "", string old_md5 = "")
            {
                this.entryType = type;
                this.filename = filename;
                this.newMD5 = new_md5;
                this.oldMD5 = old_md5;
            }
        }

        /// <summary>
        /// Block size DeltaStreamer uses when CreatePatchFor writes deltas.
        /// </summary>
        public const int blockSize = 4096;

        /// <summary>
        /// Splits on '\n', then drops empty lines and lines starting with "//". The first remaining
        /// line is parsed as an integer into pass. Each later line is split on tabs into a type
        /// letter (R, A or M, in any case), a path and, for A and M, the new and old MD5. Example:
        /// "M\tdata/a.bin\tabc\tdef" gives a Modified entry with newMD5 "abc" and oldMD5 "def".
        /// </summary>
        public static List<FileEntry> ParsePatchInfo(string patch_info_data)
        {
            List<FileEntry> result = new List<FileEntry>();

            int pass = 0;
            foreach (string sub_line in patch_info_data.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (sub_line.StartsWith("//"))
                    continue;

                if (pass == 0)
                    pass = int.Parse(sub_line);
                else
                {
                    FileEntry entry = new FileEntry();
                    string[] args = sub_line.Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);

                    entry.filename = args[1];

                    if (args[0].ToUpper() == "R")
                        entry.entryType = FileEntry.EntryType.Removed;

                    if (args[0].ToUpper() == "A")
                    {
                        entry.entryType = FileEntry.EntryType.Added;
                        entry.newMD5 = args[2];
                    }

                    if (args[0].ToUpper() == "M")
                    {
                        entry.entryType = FileEntry.EntryType.Modified;
                        entry.newMD5 = args[2];
                        entry.oldMD5 = args[3];
                    }

                    result.Add(entry);
                }
            }

            return result;
        }

        public static string FileEntryListToString(List<FileEntry> list)
        {
            string result = "";
            foreach (FileEntry sub_item in list)
            {
                // The first letter of the enum name gives R, A or M, followed by the same
                // tab-separated fields that ParsePatchInfo reads.
                if (sub_item.entryType == FileEntry.EntryType.Removed)
                    result += string.Format("{0}\t{1}\n", sub_item.entryType.ToString()[0], sub_item.filename);
                else if (sub_item.entryType == FileEntry.EntryType.Added)
                    result += string.Format("{0}\t{1}\t{2}\n", sub_item.entryType.ToString()[0], sub_item.filename, sub_item.newMD5);
                else if (sub_item.entryType == FileEntry.EntryType.Modified)
                    result += string.Format("{0}\t{1}\t{2}\t{3}\n", sub_item.entryType.ToString()[0], sub_item.filename, sub_item.newMD5, sub_item.oldMD5);
            }
            return result;
        }

        /// <summary>
        /// Rewrites each path in place so it is relative to folder: it cuts off folder's length and
        /// then one leading separator. Every path must start with folder. Example on Windows:
        /// folder "old" and "old\sub\x.dll" give "sub\x.dll".
        /// </summary>
        public static void FilterRelativePathes(string folder, ref string[] files)
        {
            for (int index = 0; index < files.Length; index++)
            {
                files[index] = files[index].Substring(folder.Length);
                if (files[index][0] == System.IO.Path.DirectorySeparatorChar)
                    files[index] = files[index].Substring(1);
            }
        }

        public static string GetMD5HashFromFile(string fileName)
        {
            // Attributes are reset to Normal first because the file is then opened for ReadWrite,
            // which a read-only file would refuse.
            System.IO.File.SetAttributes(fileName, FileAttributes.Normal);
            FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            System.Security.Cryptography.MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(file);
            file.Close();
            StringBuilder out_string = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so the result is a 32-character
                // string that can be compared with the digests stored in patch lists.
                out_string.Append(retVal[i].ToString("x2"));
            }
            return out_string.ToString();
        }

        /// <summary>
        /// filename1 is the old basis file and filename2 is the new one. Block hashes of the old
        /// file let DeltaGenerator find blocks of the new file that already exist in it; everything
        /// else becomes literal data. Delta search reports progress from 0 to 0.5 and streaming
        /// from 0.5 to 1. Values of 1.0 from either stage are held back, so only the final "Done"
        /// call reports 1.
        /// </summary>
        public static byte[] CreatePatchFor(string filename1, string filename2, int bSize, Action<float, string> callback)
        {
            HashBlockGenerator hashGenerator = new HashBlockGenerator(new RollingChecksum(), new HashAlgorithmWrapper<MD5>(MD5.Create()), bSize);
            HashBlock[] hashes = null;
            using (FileStream fs = System.IO.File.Open(filename1, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                hashes = hashGenerator.ProcessStream(fs).ToArray();

            // Extract deltas for file updates
            MemoryStream deltasMS = new MemoryStream();

            using (FileStream fs = System.IO.File.Open(filename2, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                DeltaGenerator deltaGenerator = new DeltaGenerator(new RollingChecksum(), new HashAlgorithmWrapper<MD5>(MD5.Create()));
                deltaGenerator.Initialize(bSize, hashes);
                IEnumerable<RsyncNet.Delta.IDelta> dataDeltas = deltaGenerator.GetDeltas(fs, (process) =>
                {
                    if (process < 1.0f)
                        callback(process / 2, "deltas");
                });
                deltaGenerator.Statistics.Dump();
                // Rewinds the new file because DeltaStreamer reads literal bytes from it while
                // writing the deltas.
                fs.Seek(0, SeekOrigin.Begin);
                DeltaStreamer ds = new DeltaStreamer(MGFileEntry.blockSize);
                ds.Send(dataDeltas, fs, deltasMS, (process, add) =>
                {
                    if (process < 1.0f)
                        callback(0.5f + process / 2, add);
                });
            }
            callback(1.0f, "Done");
            return deltasMS.ToArray();
        }

        /// <summary>
        /// Paths in noUsefiles are matched against the relative paths and skipped in both passes.
        /// The first pass records files present only in folder1 as Removed. The second pass hashes
        /// each file in folder2 and records it as Added when folder1 lacks it, or as Modified when
        /// the two MD5s differ; identical files add nothing.
        /// </summary>
        public static List<FileEntry> GetFolderDifference(string folder1, string folder2, string[] noUsefiles, Action<float, string> callback)
        {
            string[] old_files = Directory.GetFiles(folder1, "*.*", SearchOption.AllDirectories);
            string[] new_files = Directory.GetFiles(folder2, "*.*", SearchOption.AllDirectories);

            // Each visited file advances progress by the same share: with 3 old and 5 new files,
            // each step is 0.125. Skipped files do not advance it.
            float progressPerFile = 1.0f / (old_files.Length + new_files.Length);

            FilterRelativePathes(folder1, ref old_files);
            FilterRelativePathes(folder2, ref new_files);

            List<FileEntry> result = new List<FileEntry>();

            int process = 0;
            foreach (string sub_item in old_files)
            {
                if (noUsefiles.Contains(sub_item))
                    continue;
                if (!new_files.Contains(sub_item))
                    result.Add(new FileEntry(FileEntry.EntryType.Removed, sub_item));

                process++;

                callback(progressPerFile * process, "Calculate " + sub_item);
            }

            foreach (string sub_item in new_files)
            {
                if (noUsefiles.Contains(sub_item))
                    continue;

                string new_md5 = GetMD5HashFromFile(MGUtils.PathCombine(folder2, sub_item));


                if (!old_files.Contains(sub_item))
                {
                    result.Add(new FileEntry(FileEntry.EntryType.Added, sub_item, new_md5, ""));
                }
                else
                {
                    string old_md5 = GetMD5HashFromFile(MGUtils.PathCombine(folder1, sub_item));
                    if (old_md5 != new_md5)
                        result.Add(new FileEntry(FileEntry.EntryType.Modified, sub_item, new_md5, old_md5));
                }

                process++;

                callback(progressPerFile * process, "Calculate " + sub_item);
            }

            return result;
        }
    }
}

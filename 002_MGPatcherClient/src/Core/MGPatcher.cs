/*
 * Applies a queue of downloaded patch archives to an application folder on a background thread.
 * Each archive holds a conf.txt change list, which MGFileEntry.ParsePatchInfo reads. Removed files
 * are deleted, added files are extracted, modified files are rebuilt from an rsync delta, and
 * every added or modified file is checked against its expected MD5. When an archive succeeds, the
 * version at the static indexPatch is saved, the archive is deleted and the next one runs. Any
 * failure shows an error and ends the whole run, leaving the current archive and version in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using ICSharpCode.SharpZipLib.Zip;
using MGPatcherClient.ClientLanguages;
using System.Threading;

namespace MGPatcherClient.Core
{
    public class MGPatcher
    {
        /// <summary>
        /// Counts the archives finished in the current run and selects the matching entry of
        /// MGPatcherControllVersion.instance.Versions. The patches list must therefore be in the
        /// same order as Versions, starting from index 0.
        /// </summary>
        private static int indexPatch = 0;

        /// <summary>
        /// Both paths are made absolute with forward slashes, and the folder gets exactly one
        /// trailing slash. So "app/../x" is rejected, and so is "app2/x" when the folder is "app".
        /// An empty folder means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string baseFull = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder).Replace("\\", "/").TrimEnd('/') + "/";
            string full = System.IO.Path.GetFullPath(path).Replace("\\", "/");
            return full.StartsWith(baseFull, StringComparison.Ordinal);
        }
        public static void Patch(List<string> patches, string appFolder, Action<string, float> callback)
        {
            indexPatch = 0;
            // The whole run happens on this worker thread, so every callback is invoked from it
            // rather than from Unity's main thread.
            Thread patchThread = new Thread(() => PatchProcess(patches, appFolder, callback));
			patchThread.Start();
        }

        private static void PatchProcess(List<string> patches, string appFolder, Action<string, float> callback)
        {
            try
            {
                // The first list element is always the archive being processed; it is removed once
                // that archive is finished.
                string zip_filename = System.IO.Path.Combine(appFolder, patches[0]);
                zip_filename = zip_filename.Replace("\\", "/");
                using (System.IO.FileStream patchFileStream = new System.IO.FileStream(zip_filename, System.IO.FileMode.Open,
                       System.IO.FileAccess.Read))
                {
                    callback(LanguageControll.language.Open+patches[0]+"...", 0.0f);

                    try
                    {
                        // Set before the ZipFile is created so that entry names in this archive
                        // are decoded with that code page.
                        ZipConstants.DefaultCodePage = 0;
                        using (ZipFile zf = new ZipFile(patchFileStream))
                        {
                            List<MGFileEntry.FileEntry> patch_info = MGFileEntry.ParsePatchInfo(
                            MGExtractFile.ExtractData(zf, @"conf.txt"));

                            for (int index = 0; index < patch_info.Count; index++)
                            {
                                // Whole-percent position of this entry in the list: with 4
                                // entries, index 2 reports 50.
                                int progres = (int)((100.0f / patch_info.Count) * index);
                                MGFileEntry.FileEntry entry = patch_info[index];
                                
                                UnityEngine.Debug.Log("building entry file name from app path " + appFolder + " and file name " + entry.filename);
                                string entry_filename = System.IO.Path.Combine(appFolder, entry.filename);
                                entry_filename = entry_filename.Replace("\\", "/");
                                UnityEngine.Debug.Log("final entry file name: " + entry_filename);

                                // Ends the run before touching the disk when an entry's path
                                // resolves outside appFolder.
                                if (!IsInsideFolder(appFolder, entry_filename))
                                {
                                    MGProgressPatch.instance.ErrorText(LanguageControll.language.InvalidPatchFile + entry.filename);
                                    return;
                                }

                                if (entry.entryType == MGFileEntry.FileEntry.EntryType.Removed)
                                {
                                    callback(LanguageControll.language.Removing + entry.filename + "...", progres);
                                    if (System.IO.File.Exists(entry_filename))
                                        System.IO.File.Delete(entry_filename);
                                }

                                if (entry.entryType == MGFileEntry.FileEntry.EntryType.Added)
                                {
                                    callback(LanguageControll.language.Add + entry.filename + "...", progres);
                                    MGExtractFile.ExtractFile(zf, entry.filename, entry_filename, (progress) =>
                                    {
                                        callback(LanguageControll.language.ExtractFile + entry.filename + "...", progress);
                                    });
                                }

                                if (entry.entryType == MGFileEntry.FileEntry.EntryType.Modified)
                                {
                                    callback(LanguageControll.language.Modifing + entry.filename + "...", progres);
                                    string old_md5 = MGFileEntry.GetMD5HashFromFile(entry_filename);
                                    // The delta rebuilds the right file only from the exact old
                                    // contents, so a local file that differs from the recorded old
                                    // MD5 ends the run.
                                    if (entry.oldMD5 != old_md5)
                                    {
						                MGProgressPatch.instance.ErrorText(LanguageControll.language.InvalidPatchFile+entry_filename);
                                        return;
                                    }

                                    // The result goes to a side file because the original stays
                                    // open as the basis while the delta is applied. It is copied
                                    // over the original only after both streams have closed.
                                    string output_filename = zip_filename + "_cache";
                                    try
                                    {
                                        using (System.IO.FileStream basisFile = System.IO.File.Open(entry_filename, System.IO.FileMode.Open))
                                        {
                                            using (System.IO.FileStream file = System.IO.File.Open(output_filename, System.IO.FileMode.Create))
                                            {
                                                // Receive combines the delta stream read from the
                                                // archive entry with basisFile and writes the
                                                // rebuilt contents into file.
                                                RsyncNet.Delta.DeltaStreamer ds = new RsyncNet.Delta.DeltaStreamer(16384);
                                                ds.Receive(MGExtractFile.ExtractStream(zf, entry.filename),
                                                    basisFile, file);    
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MGProgressPatch.instance.ErrorText(ex);
                                        return;
                                    }

                                    callback(LanguageControll.language.Modifing + entry.filename + "...", progres);
                                    System.IO.File.Copy(output_filename, entry_filename, true);
                                    System.IO.File.Delete(output_filename);
                                }

                                // Final check for both kinds: the file on disk must now hash to
                                // the new MD5 listed in conf.txt.
                                if (entry.entryType == MGFileEntry.FileEntry.EntryType.Added
                                    || entry.entryType == MGFileEntry.FileEntry.EntryType.Modified)
                                {
                                    callback(LanguageControll.language.Checking + entry.filename + "...", progres);
                                    string new_md5 = MGFileEntry.GetMD5HashFromFile(entry_filename);
                                    if (entry.newMD5 != new_md5)
                                    {
						                MGProgressPatch.instance.ErrorText(LanguageControll.language.PatcherBrokeClient+entry_filename);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        UnityEngine.Debug.LogError(ex);
                        MGProgressPatch.instance.ErrorText(ex);
                        return;
                    }
                }
                // Reached only when every entry in the archive has succeeded.
                MGPatcherControllVersion.instance.SaveLastVersion(MGPatcherControllVersion.instance.Versions[indexPatch]);
                indexPatch++;
                try
                {
                    // A failure to delete the used archive is ignored, so it does not stop the
                    // remaining patches.
                    System.IO.File.Delete(zip_filename);
                }
                catch { }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex);
                MGProgressPatch.instance.ErrorText(ex);
                return;
            }
            // Recurses on the same thread for the next archive. When the list is empty, it reports
            // completion and sets PatchDone.
            patches.RemoveAt(0);
            if (patches.Count != 0)
                PatchProcess(patches, appFolder, callback);
            else
            {
                callback(LanguageControll.language.UpdateDone, 1);
                MGPatcherUpdater.instance.PatchDone = true;
            }
        }
    }
}

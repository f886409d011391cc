/*
 * Downloads the patch files needed to reach the newest version and hands them to MGPatcher,
 * reporting progress through MGProgressPatch. StartUpdate builds parallel arrays of patch names
 * and URLs from MGPatcherControllVersion settings, then runs UpdateProcess. UpdateProcess starts
 * the DownloadFile coroutine, waits each frame for downloadDone, then calls MGPatcher.Patch once.
 * When PatchDone becomes true, Update shows the last version, deletes the saved patch files and
 * invokes UpdateDone.
 */
using MGPatcherClient.ClientLanguages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace MGPatcherClient.Core
{
    [Serializable]
    [RequireComponent(typeof(MGPatcherControllVersion))]
    public class MGPatcherUpdater : MonoBehaviour
    {
        /// <summary>
        /// Awake sets this to the most recent instance, and MGProgressPatch.OnClickUpdate reaches
        /// the updater through it.
        /// </summary>
        static MGPatcherUpdater _instance;
        public static MGPatcherUpdater instance => _instance;
        /// <summary>
        /// These are empty UnityEvent subclasses marked Serializable, so each event shows as its
        /// own field in the Inspector.
        /// </summary>
        [Serializable]
        public class Server_Available : UnityEvent { }
        [Serializable]
        public class Server_Not_Available : UnityEvent { }
        [Serializable]
        public class Download_Process : UnityEvent { }
        [Serializable]
        public class Update_Done : UnityEvent { }
        [Serializable]
        public class Error_ : UnityEvent { }

        public Server_Available ServerAvailable;
        public Server_Not_Available ServerNotAvailable;
        public Download_Process DownloadProcess;
        public Update_Done UpdateDone;
        public Error_ Error;

        /// <summary>
        /// urls and patches are parallel arrays: index i holds the download URL and the file name
        /// of the same patch.
        /// </summary>
        private string[] urls;
        private string[] patches;
        /// <summary>
        /// Update polls this and resets it; nothing in this class sets it to true.
        /// </summary>
        public bool PatchDone { get; set; }
        private bool downloadDone;

        private void Awake()
        {
            _instance = this;
            // ServicePointManager's callback is global, so this check applies to every
            // HttpWebRequest in the process, not only to the patch downloads.
            ServicePointManager.ServerCertificateValidationCallback = MyRemoteCertificateValidationCallback;
        }

        public bool MyRemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) {
            bool isOk = true;
            // A host-name mismatch or a missing server certificate is rejected at once, without
            // looking at the chain.
            if ((sslPolicyErrors & (System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch | System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable)) != System.Net.Security.SslPolicyErrors.None) {
                return false;
            }
            if (sslPolicyErrors != System.Net.Security.SslPolicyErrors.None) {
                // Each chain status other than RevocationStatusUnknown triggers a rebuild with
                // online revocation checks over the whole chain, and any failed rebuild rejects
                // the certificate. If every status is RevocationStatusUnknown, the certificate is
                // accepted.
                for (int i = 0; i < chain.ChainStatus.Length; i++) {
                    if (chain.ChainStatus[i].Status == X509ChainStatusFlags.RevocationStatusUnknown) {
                        continue;
                    }
                    chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                    chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                    chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                    bool chainIsValid = chain.Build((X509Certificate2)certificate);
                    if (!chainIsValid) {
                        isOk = false;
                    }
                }
            }
            return isOk;
        }

        void InitUrls()
        {
            string version = MGPatcherControllVersion.instance.currentVersion;
            // In direct mode a single patch is fetched, going from the current version straight to
            // the last Versions entry.
            if (MGPatcherControllVersion.instance.directUpdate)
            {
                urls = new string[1];
                patches = new string[urls.Length];
                // The name is gameName with spaces as underscores, then "_from_to" with dots as
                // underscores, then formatPatchName. For example, "My Game", "1.0", "1.2" and
                // ".zip" give "My_Game_1_0_1_2.zip". formatPatchName is part of the format string,
                // so any braces in it are read as format items.
                string patchName = MGPatcherControllVersion.instance.gameName.Replace(' ', '_') +
                           string.Format("_{0}_{1}" + MGPatcherControllVersion.instance.formatPatchName,
                           version.Replace('.', '_'),
                           MGPatcherControllVersion.instance.Versions[MGPatcherControllVersion.instance.Versions.Length - 1].Replace('.', '_'));
                patches[0] = patchName;
                urls[0] = MGUtils.PathCombine(MGPatcherControllVersion.instance.patchesUrl, patchName);
            }
            else
            {
                // Stepwise mode makes one patch per Versions entry, each starting where the
                // previous one ended. With current "1.0" and Versions {"1.1","1.2"}, the names end
                // in 1_0_1_1 and then 1_1_1_2.
                urls = new string[MGPatcherControllVersion.instance.Versions.Length];
                patches = new string[urls.Length];
                for (int i = 0; i < urls.Length; i++)
                {
                    string patchName = MGPatcherControllVersion.instance.gameName.Replace(' ', '_') +
                           string.Format("_{0}_{1}" + MGPatcherControllVersion.instance.formatPatchName,
                           version.Replace('.', '_'),
                           MGPatcherControllVersion.instance.Versions[i].Replace('.', '_'));
                    patches[i] = patchName;
                    urls[i] = MGUtils.PathCombine(MGPatcherControllVersion.instance.patchesUrl, patchName);
                    version = MGPatcherControllVersion.instance.Versions[i];
                }
            }
        }

        public void StartUpdate()
        {
            Caching.CleanCache();
            InitUrls();
            StartCoroutine(UpdateProcess());
        }

        IEnumerator DownloadFile(List<string> urls, Action<string, float> callback)
        {
            // The list is worked from its end, so the last URL is downloaded first, and each
            // finished URL is removed.
            while (urls.Count != 0)
            {
                // A value of -1 means the size is unknown: the HEAD request threw (every exception
                // is discarded) or returned no Content-Length.
                long file_size = -1;
                try
                {
                    HttpWebRequest req = WebRequest.Create(urls[urls.Count - 1]) as HttpWebRequest;
                    req.Method = "HEAD";
                    HttpWebResponse resp = req.GetResponse() as HttpWebResponse;
                    file_size = resp.ContentLength;
                    resp.Close();
                }
                catch { }

                if (file_size != -1)
                {
                    // When the size is known, WWW downloads the file and is polled once per frame;
                    // the status shows the total size, then the downloaded size.
                    WWW downloadFile = new WWW(urls[urls.Count - 1]);
                    while (!downloadFile.isDone)
                    {
                        callback(LanguageControll.language.DownloadingFile + "[" + MGUtils.HumanReadableSizeFormat(file_size) + "/" + MGUtils.HumanReadableSizeFormat((long)(file_size * downloadFile.progress)) + "] ", downloadFile.progress);
                        yield return null;
                    }
                    if (!string.IsNullOrEmpty(downloadFile.error))
                    {
                        // A download error is reported to MGProgressPatch and ends the coroutine,
                        // leaving downloadDone false.
                        MGProgressPatch.instance.ErrorText(downloadFile.error);
                        downloadFile.Dispose();
                        yield break;
                    }
                    if (downloadFile.isDone)
                    {
                        Debug.Log(MGPatcherControllVersion.instance.PATH);
                        // The file is saved under PATH with the URL's last segment as its name,
                        // which matches the corresponding name in patches.
                        File.WriteAllBytes(MGUtils.PathCombine(MGPatcherControllVersion.instance.PATH, Path.GetFileName(urls[urls.Count - 1])), downloadFile.bytes);
                        downloadFile.Dispose();
                        urls.RemoveAt(urls.Count - 1);

                        if (urls.Count == 0)
                        {
                            downloadDone = true;
                            break;
                        }
                    }
                }
                else
                {
                    // When the size is unknown, a plain GET streams the body in 16 MiB chunks,
                    // yielding one frame after each chunk.
                    HttpWebRequest request = WebRequest.Create(urls[urls.Count - 1]) as HttpWebRequest;
                    HttpWebResponse response;
                    try
                    {
                        response = request.GetResponse() as HttpWebResponse;
                    }
                    catch (Exception ex)
                    {
                        // A failed GET is reported and ends the coroutine, so the URLs left in the
                        // list are not downloaded.
                        MGProgressPatch.instance.ErrorText(ex);
                        yield break;
                    }
                    using (Stream inputStream = response.GetResponseStream())
                    {
                        using (Stream outputStream = File.OpenWrite(MGUtils.PathCombine(MGPatcherControllVersion.instance.PATH, Path.GetFileName(urls[urls.Count - 1]))))
                        {
                            byte[] buffer = new byte[16 * 1024 * 1024];
                            long downloadBytes = 0;
                            float fakeProgress = 0;
                            int bytesRead;
                            
                            do
                            {
                                // With no total known, the bar rises 0.001 per chunk and wraps
                                // back to 0 once it reaches 1.
                                if (fakeProgress < 1)
                                    fakeProgress += 0.001f;
                                else
                                    fakeProgress = 0;
                                bytesRead = inputStream.Read(buffer, 0, buffer.Length);
                                outputStream.Write(buffer, 0, bytesRead);
                                downloadBytes += bytesRead;
                                callback(LanguageControll.language.DownloadingFile + "[" + MGUtils.HumanReadableSizeFormat(downloadBytes) + "]", fakeProgress);
                                // A zero-byte read ends the stream loop; the URL is removed from
                                // the list only if the response status was 200 OK.
                                if (bytesRead == 0 && response.StatusCode == HttpStatusCode.OK)
                                {
                                    urls.RemoveAt(urls.Count - 1);
                                }
                                yield return null;
                            }
                            while (bytesRead != 0);
                        }
                    }
                }
            }
            // This also covers a list that was empty from the start, so downloadDone is set even
            // when nothing needed downloading.
            if (urls.Count == 0)
            {
                downloadDone = true;
            }
        }

        /// <summary>
        /// This field is private and is only set to true below, so MGPatcher.Patch runs at most
        /// once per component instance.
        /// </summary>
        bool isStartPatch = false;
        IEnumerator UpdateProcess()
        {
            // A List copy is passed so DownloadFile can remove finished URLs without changing the
            // urls array; status and progress are routed to MGProgressPatch.
            StartCoroutine(DownloadFile(new List<string>(urls), new Action<string, float>((status, progress) => {
                MGProgressPatch.instance.StatusUpdate(status);
                MGProgressPatch.instance.ProgressBar(progress);
            }
            )));

            while (!downloadDone)
            {
                yield return null;
            }

            if (!isStartPatch)
            {
                isStartPatch = true;
                MGPatcher.Patch(new List<string>(patches), MGPatcherControllVersion.instance.PATH,
                    new Action<string, float>((status, progress) =>
                    {
                        MGProgressPatch.instance.StatusUpdate(status);
                        MGProgressPatch.instance.ProgressBar(progress);
                    }));
            }
        }

        public string currentSceneName { get; set; }
        void Update()
        {
            currentSceneName = SceneManager.GetActiveScene().name;
            if (PatchDone)
            {
                PatchDone = false;
                // SetVersion receives LastVersion twice, so the label shows the same version as
                // both current and last.
                MGProgressPatch.instance.SetVersion(MGPatcherControllVersion.instance.LastVersion, MGPatcherControllVersion.instance.LastVersion);

                // Every downloaded patch file is deleted from PATH; File.Delete does not throw for
                // a file that is already gone.
                foreach (string file in patches)
                {
                    File.Delete(MGUtils.PathCombine(MGPatcherControllVersion.instance.PATH, file));
                }

                UpdateDone.Invoke();
            }

        }
    }
}

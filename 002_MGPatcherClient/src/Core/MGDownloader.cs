/*
 * Fetches the body of a URL as a string with a blocking request that bypasses any HTTP cache, so
 * each call sees the server's current content.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using ICSharpCode.SharpZipLib.Core;

namespace MGPatcherClient.Core
{
    public class MGDownloader : MonoBehaviour
    {
        public static string DownloadString(string url)
        {
            WebRequest req = WebRequest.Create(url);
            // NoCacheNoStore neither reads a cached copy nor stores this response.
            req.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);

            using (WebResponse resp = req.GetResponse())
            using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                return reader.ReadToEnd();
        }
    }
}

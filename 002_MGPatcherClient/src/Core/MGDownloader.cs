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
            System.Net.Cache.RequestCachePolicy noCachePolicy;
            noCachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
            req.CachePolicy = noCachePolicy;

            using (WebResponse resp = req.GetResponse())
            using (StreamReader bacStr = new StreamReader(resp.GetResponseStream()))
                return bacStr.ReadToEnd();
        }
    }
}

// Stand-in for the Unity engine's scene loading, AsyncOperation, AssetBundle, WWW and Caching (not Unity): scenes are host-registered builders,
// a bundle is a text file with one scene path per line, WWW fetches over real HTTP on a background task with a per-url+version cache.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal Func<bool> step = () => true;
		volatile bool done;
		public bool isDone => done;
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		internal void Complete() { progress = 1f; done = true; }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundle : Object
	{
		string[] scenes;
		internal static AssetBundle FromBytes(byte[] bytes, string name)
		{
			var text = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd();
			return new AssetBundle { _name = name, scenes = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray() };
		}
		internal static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			return FromBytes(File.ReadAllBytes(path), Path.GetFileName(path));
		}
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			var r = new AssetBundleCreateRequest();
			r.step = () => { r.assetBundle = LoadFromFile(path); return true; };
			Engine.asyncOps.Add(r);
			return r;
		}
		public string[] GetAllScenePaths() => (string[])scenes.Clone();
		/// <summary>
		/// The flag is ignored here and only the bundle is marked destroyed, whereas Unity, when
		/// given true, also destroys the objects loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		volatile bool done;
		volatile float prog;
		byte[] data;
		string err;
		AssetBundle bundle;
		public string url { get; }

		public WWW(string url) : this(url, (string)null) { }
		WWW(string url, string cacheFile)
		{
			this.url = url;
			Task.Run(() => Fetch(cacheFile));
		}
		WWW(string url, byte[] cached) { this.url = url; data = cached; prog = 1; done = true; }

		async Task Fetch(string cacheFile)
		{
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile) data = File.ReadAllBytes(uri.LocalPath);
				else
				{
					using var resp = await http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead);
					long len = resp.Content.Headers.ContentLength ?? -1;
					using var s = await resp.Content.ReadAsStreamAsync();
					var ms = new MemoryStream();
					var buf = new byte[81920];
					int n;
					while ((n = await s.ReadAsync(buf, 0, buf.Length)) > 0) { ms.Write(buf, 0, n); if (len > 0) prog = Math.Min(1f, (float)ms.Length / len); }
					data = ms.ToArray();
					if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
				if (err == null && cacheFile != null) { Directory.CreateDirectory(Path.GetDirectoryName(cacheFile)); File.WriteAllBytes(cacheFile, data); }
			}
			catch (Exception e) { err = e.Message; }
			finally { prog = 1; done = true; }
		}

		public bool isDone => done;
		public float progress => prog;
		public string error => done ? err : null;
		public byte[] bytes => done && data != null ? data : new byte[0];
		public string text => new StreamReader(new MemoryStream(bytes), Encoding.UTF8, false).ReadToEnd();
		public AssetBundle assetBundle => bundle ??= done && err == null && data != null ? AssetBundle.FromBytes(data, Path.GetFileName(url)) : null;
		public override bool keepWaiting => !done;
		/// <summary>
		/// Dispose only drops the data in this stub. A download that is still running goes on and
		/// sets the data again, whereas Unity's Dispose aborts it.
		/// </summary>
		public void Dispose() { data = null; }

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			var file = Caching.FileFor(url, version);
			return File.Exists(file) ? new WWW(url, File.ReadAllBytes(file)) : new WWW(url, file);
		}
	}

	public static class Caching
	{
		static string Folder => Path.Combine(Application.persistentDataPath, "WWWCache");
		internal static string FileFor(string url, int version) =>
			Path.Combine(Folder, Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))) + "_" + version);
		public static bool IsVersionCached(string url, int version) => File.Exists(FileFor(url, version));
		public static bool CleanCache()
		{
			try { if (Directory.Exists(Folder)) Directory.Delete(Folder, true); return true; }
			catch (Exception e) { Debug.LogWarning("Caching.CleanCache failed: " + e.Message); return false; }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; }
		public string path { get; }
		internal Scene(string name, string path) { this.name = name; this.path = path; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => Engine.active;
		/// <summary>
		/// An unknown scene is skipped silently here, and LoadSceneAsync returns null without a
		/// message, while Unity logs an error that the scene is not in the build settings.
		/// </summary>
		public static void LoadScene(string sceneName) { int i = Engine.SceneIndex(sceneName); if (i >= 0) Engine.pendingScenes.Enqueue((i, sceneName)); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			int i = Engine.SceneIndex(sceneName);
			return i < 0 ? null : LoadAsync(i, sceneName);
		}
		static AsyncOperation LoadAsync(int index, string path)
		{
			var op = new AsyncOperation();
			op.step = () =>
			{
				if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); return false; }
				if (!op.allowSceneActivation) return false;
				Engine.LoadSceneNow(index, path);
				return true;
			};
			Engine.asyncOps.Add(op);
			return op;
		}
	}
}

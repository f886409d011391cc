/*
 * Test scaffolding: a background-thread HTTP server serves files from a folder and records each
 * request, and a base test class resets static engine and server state, starts the scene servers
 * and points the persistent data path at a fresh temporary folder. Tests run one at a time because
 * this shared state is reset for each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Serves a folder over HTTP on 127.0.0.1 as python's http.server does for the start, and logs the paths asked for.</summary>
public sealed class WebServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly string Root;
	public readonly string Url;
	public readonly List<string> Requests = new List<string>();
	volatile bool closed;

	public WebServer(string root, int fixedPort = 0)
	{
		Root = root;
		// With no fixed port, the search starts at a random port from 18000 to 19999 and counts up
		// until Start succeeds; a fixed port that fails throws instead.
		for (int port = fixedPort > 0 ? fixedPort : 18000 + new System.Random().Next(2000); ; port++)
		{
			try { listener.Prefixes.Clear(); listener.Prefixes.Add(Url = "http://127.0.0.1:" + port + "/"); listener.Start(); break; }
			catch (HttpListenerException) when (fixedPort == 0) { }
		}
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			// GetContext throws once the listener is closed, which ends this thread.
			try { c = listener.GetContext(); } catch { return; }
			try
			{
				// For example, "/a%20b.txt" maps to "a b.txt" under Root; trimming the slash keeps
				// Path.Combine from treating it as rooted.
				string path = Path.Combine(Root, Uri.UnescapeDataString(c.Request.Url.AbsolutePath).TrimStart('/'));
				lock (Requests) Requests.Add(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath);
				if (!File.Exists(path)) c.Response.StatusCode = 404;
				else
				{
					byte[] data = File.ReadAllBytes(path);
					c.Response.ContentLength64 = data.Length;
					if (c.Request.HttpMethod != "HEAD") c.Response.OutputStream.Write(data, 0, data.Length);
				}
				c.Response.Close();
			}
			// A test that ends mid-request closes the listener, which sends the pending response itself.
			catch (Exception) when (closed) { return; }
		}
	}

	/// <summary>
	/// closed is set before Close so the serving thread's exception filter sees it.
	/// </summary>
	public void Dispose() { closed = true; listener.Close(); }
}

/// <summary>Shared set-up: a fresh engine, a fresh data folder and the start's scenes.</summary>
public abstract class HostTest : IDisposable
{
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "lorranex-test-" + Guid.NewGuid().ToString("N"));

	protected HostTest()
	{
		Host.Reset();
		PhotonServer.ResetAll();
		Scenes.StartServers();
		Directory.CreateDirectory(Data);
		Application.persistentDataPath = Data;
		Scenes.RegisterAll();
	}

	public static string Repo(string path)
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "LorraNex.slnx"))) dir = Path.GetDirectoryName(dir);
		return Path.Combine(dir, path);
	}

	protected static string TextOf(string name)
	{
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<Text>().text;
	}

	public virtual void Dispose()
	{
		Host.Reset();
		try { Directory.Delete(Data, true); } catch (IOException) { }
	}
}

/*
 * Runs a local HttpListener on a free loopback port for each test and checks WWWManager against
 * it: GET text and headers, HTTP errors and no answer, Basic auth, form POST, and a texture cache.
 * The server task records the last request's method, Authorization header and body plus every path
 * hit. Wait steps engine frames until the manager's callback delivers a result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using UnityEngine;
using Xunit;

public class WWWManagerTests : IDisposable {
	readonly HttpListener server = new HttpListener ();
	readonly string url;
	readonly List<string> hits = new List<string> ();
	readonly byte[] image = new Texture2D (8, 4).EncodeToPNG ();
	/// <summary>
	/// Written from the server task, read by the test after Wait returns.
	/// </summary>
	string method, auth, body;

	// A server on 127.0.0.1: "/img.png" gives a PNG, "/missing" a 404, any other path "hello".
	public WWWManagerTests () {
		Scene.Reset ();
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		// Binding to port 0 gets a free port from the system; the probe is stopped so HttpListener
		// can take it.
		url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop ();
		server.Prefixes.Add (url);
		server.Start ();
		Task.Run (async () => {
			while (true) {
				HttpListenerContext c;
				// GetContextAsync throws once the listener is stopped or closed, which ends the
				// loop.
				try { c = await server.GetContextAsync (); } catch { return; }
				string path = c.Request.Url.AbsolutePath;
				// Locked because paths are added on the server task.
				lock (hits) hits.Add (path);
				method = c.Request.HttpMethod;
				auth = c.Request.Headers["Authorization"];
				body = new StreamReader (c.Request.InputStream).ReadToEnd ();
				c.Response.StatusCode = path == "/missing" ? 404 : 200;
				c.Response.AddHeader ("X-Test", "yes");
				c.Response.OutputStream.Write (path == "/img.png" ? image : Encoding.UTF8.GetBytes ("hello"));
				c.Response.Close ();
			}
		});
	}

	/// <summary>
	/// Closing the listener also ends its serving loop.
	/// </summary>
	public void Dispose () { server.Close (); }

	// Steps frames until the request's callback has run.
	static T Wait<T> (Action<Action<T>> request) where T : class {
		T result = null;
		request (r => result = r);
		Stopwatch clock = Stopwatch.StartNew ();
		while (result == null) {
			Assert.True (clock.Elapsed.TotalSeconds < 10, "no answer");
			System.Threading.Thread.Sleep (5);
			EngineHost.Step ();
		}
		return result;
	}

	// A GET gives the text and headers; an HTTP error or no answer comes back in www.error.
	[Fact]
	public void GetAndErrors () {
		WWWManager manager = WWWManager.Instance;
		WWW www = Wait<WWW> (cb => manager.RequestGet (url + "text", cb));
		Assert.True (www.text == "hello" && www.error == null && manager.IsStatusCodeSuccess (www));
		string header = manager.ResponseHeader (www);
		// The header text starts with the URL and a blank line, lists headers as "Name:value"
		// lines and ends with a blank line.
		Assert.StartsWith (url + "text\n\n", header);
		Assert.Contains ("\nX-Test:yes\n", header);
		Assert.EndsWith ("\n\n", header);
		www = Wait<WWW> (cb => manager.RequestGet (url + "missing", cb));
		Assert.StartsWith ("404", www.error);
		Assert.False (manager.IsStatusCodeSuccess (www));
		// For a failed request the header text ends with the error line.
		Assert.EndsWith ("\n" + www.error, manager.ResponseHeader (www));
		server.Stop ();
		// With the server stopped there is no answer, which is also not a success.
		Assert.False (manager.IsStatusCodeSuccess (Wait<WWW> (cb => manager.RequestGet (url + "text", cb))));
	}

	// User name and password go as a Basic header; a POST sends the form's fields.
	[Fact]
	public void AuthAndPost () {
		WWWManager manager = WWWManager.Instance;
		Wait<WWW> (cb => manager.RequestGet (url + "text", "a", "b", cb));
		// Basic auth sends user and password joined by a colon and Base64-encoded.
		Assert.Equal (new[] { "GET", "Basic YTpi" }, new[] { method, auth });
		Wait<WWW> (cb => manager.RequestPost (url + "form", new Dictionary<string, string> { { "name", "car one" }, { "id", "7" } }, cb));
		// The body is parsed as URL-encoded form data; the space in "car one" must survive.
		var form = HttpUtility.ParseQueryString (body);
		Assert.Equal (new[] { "POST", "car one", "7" }, new[] { method, form["name"], form["id"] });
	}

	// A texture is downloaded once and cached as a JPG named by the URL's SHA-1; the next request reads the cache.
	[Fact]
	public void TextureCache () {
		WWWManager manager = WWWManager.Instance;
		string imageUrl = url + "img.png";
		Texture2D first = Wait<Texture2D> (cb => manager.RequestTextureWithCache (imageUrl, cb));
		// Cache file name: lowercase hex of the SHA-1 of the URL's UTF-8 bytes, under
		// temporaryCachePath.
		string name = Convert.ToHexString (SHA1.HashData (Encoding.UTF8.GetBytes (imageUrl))).ToLowerInvariant ();
		byte[] cached = File.ReadAllBytes (Path.Combine (Application.temporaryCachePath, name));
		// FF D8 is the JPEG start-of-image marker, so the PNG was stored re-encoded as JPG.
		Assert.Equal (new byte[] { 0xFF, 0xD8 }, cached[..2]);
		Texture2D second = Wait<Texture2D> (cb => manager.RequestTextureWithCache (imageUrl, cb));
		Assert.Equal (new[] { 8, 4, 8, 4 }, new[] { first.width, first.height, second.width, second.height });
		// One hit on the server shows the second texture came from the cache.
		Assert.Single (hits);
	}
}

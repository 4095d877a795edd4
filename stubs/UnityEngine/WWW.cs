// Stand-in for the Unity engine: WWW and WWWForm, real HTTP through HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	// A request that runs on a task; a coroutine that yields it resumes when isDone.
	public class WWW {
		static readonly HttpClient client = new HttpClient();

		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public string url { get; }
		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public Dictionary<string, string> responseHeaders { get { return m_Headers; } }

		// A new texture from the downloaded bytes each time, as in the engine.
		public Texture2D texture {
			get {
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(m_Bytes);
				return tex;
			}
		}

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		// GET when postData is null, else POST; Content-Type goes onto the content.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			if (headers != null) {
				foreach (var pair in headers) {
					if (string.Equals(pair.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) {
						if (request.Content != null) request.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
					} else {
						request.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
					}
				}
			}
			Task.Run(() => Send(request));
		}

		async Task Send(HttpRequestMessage request) {
			try {
				using (HttpResponseMessage response = await client.SendAsync(request)) {
					var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					foreach (var h in response.Headers) headers[h.Key] = string.Join(", ", h.Value);
					foreach (var h in response.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
					string status = (int)response.StatusCode + " " + response.ReasonPhrase;
					// The status line, as the engine keeps it.
					headers["STATUS"] = "HTTP/" + response.Version + " " + status;
					m_Bytes = await response.Content.ReadAsByteArrayAsync();
					m_Headers = headers;
					if (!response.IsSuccessStatusCode) m_Error = status;
				}
			} catch (Exception e) {
				m_Error = e.Message;
			} finally {
				request.Dispose();
				m_Done = true;
			}
		}
	}

	// Form fields for a POST: url-encoded, or multipart once binary data is added.
	public class WWWForm {
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly List<(string name, byte[] data, string fileName, string mimeType)> m_Files = new List<(string, byte[], string, string)>();
		readonly string m_Boundary = "form-" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) {
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) {
			m_Files.Add((fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
		}

		// A new dictionary each call, holding the Content-Type that matches data.
		public Dictionary<string, string> headers {
			get {
				string type = m_Files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + m_Boundary;
				return new Dictionary<string, string> { { "Content-Type", type } };
			}
		}

		public byte[] data {
			get {
				if (m_Files.Count == 0) {
					List<string> parts = new List<string>();
					foreach (var f in m_Fields) parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
					return Encoding.UTF8.GetBytes(string.Join("&", parts));
				}
				MemoryStream body = new MemoryStream();
				Action<string> write = s => { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); };
				foreach (var f in m_Fields) {
					write("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n");
					write("Content-Type: text/plain; charset=utf-8\r\n\r\n" + f.Value + "\r\n");
				}
				foreach (var f in m_Files) {
					write("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\n");
					write("Content-Type: " + f.mimeType + "\r\n\r\n");
					body.Write(f.data, 0, f.data.Length);
					write("\r\n");
				}
				write("--" + m_Boundary + "--\r\n");
				return body.ToArray();
			}
		}
	}
}

// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP request (GET, or POST with a form) through
// HttpClient. A host that is not loopback fails at once with an error and nothing is sent.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public void AddBinaryData(string name, byte[] data, string fileName, string mimeType = "") { AddField(name, Convert.ToBase64String(data)); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		string errorText, body = "";
		public string url { get; }

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || !(uri.IsLoopback || IPAddress.TryParse(uri.Host, out IPAddress ip) && IPAddress.IsLoopback(ip)))
			{
				errorText = "Could not resolve host: " + (uri?.Host ?? url);
				task = Task.CompletedTask;
				return;
			}
			HttpRequestMessage request = form == null ? new HttpRequestMessage(HttpMethod.Get, uri)
				: new HttpRequestMessage(HttpMethod.Post, uri) { Content = new FormUrlEncodedContent(form.fields) };
			task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
				body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { errorText = e.GetBaseException().Message; }
		}

		/// <summary>A request is done by the time the code first asks, so that runs are repeatable.</summary>
		public bool isDone { get { task.Wait(TimeSpan.FromSeconds(35)); return task.IsCompleted; } }
		public string error { get { return isDone ? errorText : null; } }
		public string text { get { return isDone ? body : ""; } }
		public Texture2D texture { get { return new Texture2D(4, 4) { name = url }; } }
		public void Dispose() { }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}
}

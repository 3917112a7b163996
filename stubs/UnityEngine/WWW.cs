// Stand-in for Unity's WWW and WWWForm: real HTTP through System.Net.Http. No address outside this
// machine is called: an address on another host goes to WWW.Redirect (a setting the host points at
// the game's server stand-in) with its path kept, or fails as unreachable when that is not set.
// The request is waited for when its result is first read, so a frame sees it done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		/// <summary>Where requests to other hosts go instead: "http://127.0.0.1:port", or null.</summary>
		public static string Redirect;

		readonly Task<HttpResponseMessage> request;
		string body, failure;
		bool finished;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			Uri uri = new Uri(url);
			if (!uri.IsLoopback)
			{
				if (Redirect == null) { failure = "Cannot resolve destination host"; finished = true; return; }
				uri = new Uri(new Uri(Redirect), uri.PathAndQuery);
			}
			HttpRequestMessage message = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
			if (postData != null)
			{
				message.Content = new ByteArrayContent(postData);
				message.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
			request = client.SendAsync(message);
		}

		void Finish()
		{
			if (finished) return;
			finished = true;
			try
			{
				HttpResponseMessage response = request.GetAwaiter().GetResult();
				body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.GetBaseException().Message;
			}
		}

		public bool isDone { get { Finish(); return true; } }
		public string error { get { Finish(); return failure; } }
		public string text { get { Finish(); return body ?? ""; } }
		public void Dispose() { }
	}

	public sealed class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0) fields.Append('&');
			fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(fields.ToString()); } }
	}
}

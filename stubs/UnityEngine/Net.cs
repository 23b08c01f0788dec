// Stand-in for the Unity engine: WWW and WWWForm over HttpClient (GET, or POST form url-encoded; the default
// proxy, so the http_proxy environment variable applies; 10 s timeout), and an inert NetworkView.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }

	public class NetworkView : Behaviour
	{
		public void RPC(string name, RPCMode mode, params object[] args) { }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>The request starts in the constructor; isDone, error (non-null on failure or a non-2xx status) and text follow.</summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static readonly List<WWW> pending = new List<WWW>();
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly Task request;
		string textValue = "", errorValue;
		byte[] bytesValue = new byte[0];

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			request = Task.Run(() => Fetch(form));
			lock (pending) pending.Add(this);
		}
		async Task Fetch(WWWForm form)
		{
			try
			{
				using var response = form == null ? await client.GetAsync(url, cancel.Token)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields), cancel.Token);
				bytesValue = await response.Content.ReadAsByteArrayAsync(cancel.Token);
				textValue = Encoding.UTF8.GetString(bytesValue);
				if (!response.IsSuccessStatusCode) errorValue = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { errorValue = e is TaskCanceledException && !cancel.IsCancellationRequested ? "Request timeout" : e.Message; }
		}

		public string url { get; }
		public bool isDone => request.IsCompleted;
		public string error => isDone ? errorValue : null;
		/// <summary>The body as text; empty until done.</summary>
		public string text => isDone ? textValue : "";
		public byte[] bytes => isDone ? bytesValue : new byte[0];
		public void Dispose() { cancel.Cancel(); lock (pending) pending.Remove(this); }

		const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
		/// <summary>Unity's escaping: space as '+', other reserved or non-ASCII bytes as %xx (lower-case hex).</summary>
		public static string EscapeURL(string s)
		{
			var sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
				if (b == ' ') sb.Append('+');
				else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
				else sb.Append((char)b);
			return sb.ToString();
		}
		public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);

		/// <summary>Waits real time, up to the limit, while a request is pending.</summary>
		internal static void WaitPending(int milliseconds)
		{
			Task[] tasks;
			lock (pending) { pending.RemoveAll(w => w.isDone); tasks = pending.Select(w => w.request).ToArray(); }
			if (tasks.Length > 0) Task.WaitAny(tasks, milliseconds);
		}
	}
}

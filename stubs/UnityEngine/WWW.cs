// Stands in for Unity's engine: WWW and WWWForm doing real HTTP; the setting GAME_SERVER replaces scheme, host and port of every URL.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int value) => AddField(fieldName, value.ToString());
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task task;
		string body, err;
		byte[] data;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string target = Redirect(url);
			task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = form == null ? await client.GetAsync(target) : await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
					data = await r.Content.ReadAsByteArrayAsync();
					body = System.Text.Encoding.UTF8.GetString(data);
					if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e)
				{
					err = e.InnerException?.Message ?? e.Message;
					body = "";
					data = new byte[0];
				}
			});
		}

		static string Redirect(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
			return server.TrimEnd('/') + u.PathAndQuery;
		}

		internal void WaitDone() => task.Wait();

		public string url { get; }
		public bool isDone => task.IsCompleted;
		public string text { get { WaitDone(); return body; } }
		public byte[] bytes { get { WaitDone(); return data; } }
		public string error { get { WaitDone(); return err; } }
		/// <summary>
		/// Does nothing here, so a running request goes on to its end; Unity's Dispose aborts an
		/// unfinished download.
		/// </summary>
		public void Dispose() { }
	}
}

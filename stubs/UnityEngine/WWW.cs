// Stand-in for the Unity engine: WWW and WWWForm, sending a real form-encoded HTTP POST.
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

		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	/// <summary>POSTs the form in the background; a coroutine yielding it waits for isDone. A failure leaves text null, never throws.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		string body;

		public WWW(string url, WWWForm form)
		{
			Task.Run(async () => {
				try {
					using HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					body = await response.Content.ReadAsStringAsync();
				} catch (Exception) {
				}
				done = true;
			});
		}

		public bool isDone => done;
		/// <summary>The response body once done; null before that and when no answer came.</summary>
		public string text => done ? body : null;

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}

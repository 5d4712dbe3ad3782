// Stands in for Unity's WWW: a real HTTP GET with HttpClient, polled through isDone. The
// environment variable WWW_REDIRECT (e.g. http://127.0.0.1:8080) replaces the scheme, host and
// port of every request; without it a request to any host but loopback ends at once with an
// error and nothing leaves the machine. Leaves out POST, headers and textures.
// Like the rest of the Unity stand-in, it leaves out drawing, physics and sound.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		readonly Task<Reply> request;

		struct Reply
		{
			public string text;
			public string error;
		}

		public WWW(string url)
		{
			Uri target;
			string refusal = Target(url, out target);
			request = refusal != null ? Task.FromResult(new Reply { text = "", error = refusal }) : Get(target, cancel.Token);
		}

		// Where the request goes, or why it goes nowhere.
		static string Target(string url, out Uri target)
		{
			target = null;
			Uri asked;
			if (!Uri.TryCreate(url, UriKind.Absolute, out asked) || (asked.Scheme != Uri.UriSchemeHttp && asked.Scheme != Uri.UriSchemeHttps))
				return "Malformed URL: " + url;
			string redirect = Environment.GetEnvironmentVariable("WWW_REDIRECT");
			if (!string.IsNullOrEmpty(redirect))
			{
				Uri to;
				if (!Uri.TryCreate(redirect, UriKind.Absolute, out to))
					return "Malformed WWW_REDIRECT: " + redirect;
				UriBuilder b = new UriBuilder(asked) { Scheme = to.Scheme, Host = to.Host, Port = to.Port };
				asked = b.Uri;
			}
			else if (!asked.IsLoopback)
				return "Cannot resolve destination host: " + asked.Host + " (no network in the stand-in; set WWW_REDIRECT)";
			target = asked;
			return null;
		}

		static async Task<Reply> Get(Uri target, CancellationToken token)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(target, token).ConfigureAwait(false))
				{
					string body = await response.Content.ReadAsStringAsync(token).ConfigureAwait(false);
					string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
					return new Reply { text = body, error = error };
				}
			}
			catch (OperationCanceledException)
			{
				return new Reply { text = "", error = "Aborted" };
			}
			catch (Exception e)
			{
				return new Reply { text = "", error = e.Message };
			}
		}

		public bool isDone
		{
			get { return request.IsCompleted; }
		}

		/// <summary>The body of the reply, empty until it is done.</summary>
		public string text
		{
			get { return request.IsCompleted ? request.Result.text : ""; }
		}

		/// <summary>Null on a success, else what went wrong (a status other than 2xx counts as an error).</summary>
		public string error
		{
			get { return request.IsCompleted ? request.Result.error : null; }
		}

		/// <summary>Aborts a request still under way.</summary>
		public void Dispose()
		{
			cancel.Cancel();
		}
	}
}

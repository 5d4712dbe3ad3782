/*
 * Covers Legal's consent flags and listeners, the consent popup on a new save, and
 * Beacon.ReadFirebaseWS reading the consent text. Serve starts a loopback TCP listener and points
 * WWW_REDIRECT at it, so the game's requests get a canned HTTP reply. Every test that calls Serve
 * stops the listener and clears the variable in finally, so no later test inherits the redirect.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Belnoren;
using UnityEngine;
using Xunit;

public class LegalTests
{
	/// <summary>
	/// Starts each test from a reset host and an empty save folder, adds the Beacon object that
	/// Legal's reads go through, initializes Legal, and sets consentText to "Y", the same text the
	/// Serve replies carry.
	/// </summary>
	static void Fresh()
	{
		Host.Reset();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
		new GameObject("beacon").AddComponent<Beacon>();
		Legal.Initialize();
		Legal.consentText.SetValue("Y");
	}

	[Fact]
	public void AnswersSetConsentMinorOverridesAndListenersFireOnFlips()
	{
		Fresh();
		int calls = 0;
		Action count = () => calls++;
		// The listener fires only when consented flips. The repeated HitConsent keeps the count at
		// 1, HitMinor flips consent to false (2), and HitNoConsent leaves it false, so no call.
		// Forget runs in finally so the listener never outlives the test.
		Legal.Register(count);
		try
		{
			Assert.False(Legal.consented);
			Legal.HitConsent();
			Assert.True(Legal.consented);
			Assert.Equal(1, calls);
			Legal.HitConsent();
			Assert.Equal(1, calls);
			Legal.HitMinor();
			Assert.False(Legal.consented);
			Assert.Equal(2, calls);
			Legal.HitNoConsent();
			Assert.False(Legal.consented);
			Assert.Equal(2, calls);
		}
		finally
		{
			Legal.Forget(count);
		}
	}

	[Fact]
	public void ConsentTextNCountsAsConsented()
	{
		Fresh();
		Legal.HitMinor();
		// Even after HitMinor, consentText "n" and "N" both read as consented, so the letter's
		// case does not matter.
		Legal.consentText.SetValue("n");
		Assert.True(Legal.consented);
		Legal.consentText.SetValue("N");
		Assert.True(Legal.consented);
	}

	// Serves _connections connections on loopback: replies with _body, or holds the request unanswered when null.
	static (TcpListener, Task) Serve(string _body, int _connections = 1)
	{
		// Port 0 lets the OS pick a free port. That port is written into WWW_REDIRECT before any
		// request can be made.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		Environment.SetEnvironmentVariable("WWW_REDIRECT", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		// With a null body, no task accepts connections, so a request is left hanging and the
		// reader must run into its timeout.
		Task serve = _body == null ? Task.CompletedTask : Task.Run(async () =>
		{
			for (int i = 0; i < _connections; i++)
			{
				using TcpClient client = await server.AcceptTcpClientAsync();
				NetworkStream stream = client.GetStream();
				// Reads at least one byte of the request before answering with a fixed 200 reply
				// and Connection: close. The using disposes each client before the next connection
				// is accepted.
				await stream.ReadAtLeastAsync(new byte[4096], 1);
				await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + _body.Length + "\r\nConnection: close\r\n\r\n" + _body));
			}
		});
		return (server, serve);
	}

	// A new save is asked once the server's text says to ask; the answer is kept and not asked
	// again. A launch asks the server twice (analytics switch, then consent text); frames wait
	// for the game to read the reply as real frames would.
	[Fact]
	public void ANewSaveIsAskedForConsentOnceAndTheAnswerIsKept()
	{
		(TcpListener server, Task serve) = Serve("Y", 2);
		// Sleeps 5 ms per stepped frame until Legal.read, giving the background request real time
		// to complete while frames advance.
		Action paced = () => { if (!Legal.read) Thread.Sleep(5); };
		try
		{
			Play.Launch(paced);
			Play.Wait(0.5f);
			Consent consent = UnityEngine.Object.FindObjectOfType<Consent>();
			Assert.True(consent != null);
			consent.HitConsent();
			// One frame after the answer, the popup object is destroyed, which Unity's == null
			// then reports.
			Host.Step(Scenes.Frame);
			Assert.True(consent == null);
			Assert.True(Legal.consented);

			server.Stop();
			(server, serve) = Serve("Y", 2);
			// The relaunch gets its own two-connection server. serve.Wait confirms both requests
			// were answered within 10 s, and no Consent popup may appear, because the earlier
			// answer was kept.
			Assert.True(Scenes.Launch(paced));
			Assert.True(serve.Wait(10000));
			Assert.True(UnityEngine.Object.FindObjectOfType<Consent>() == null);
			Assert.True(Legal.consented);
		}
		finally
		{
			server.Stop();
			Environment.SetEnvironmentVariable("WWW_REDIRECT", null);
		}
	}

	// The server's text asks where the default hid the question: the analytics that started stop,
	// and stay stopped on "No".
	[Fact]
	public void NoOnANewSaveWithAServerThatAsksStopsGameAnalytics()
	{
		(TcpListener server, Task serve) = Serve("Y", 2);
		try
		{
			Play.Launch(() => { if (!Legal.read) Thread.Sleep(5); });
			Play.Wait(0.5f);
			UnityEngine.Object.FindObjectOfType<Consent>().HitNoConsent();
			Host.Step(Scenes.Frame);
			// One frame after "No", no GameAnalytics object is left in the scene.
			Assert.True(UnityEngine.Object.FindObjectOfType<GameAnalyticsSDK.GameAnalytics>() == null);
		}
		finally
		{
			server.Stop();
			Environment.SetEnvironmentVariable("WWW_REDIRECT", null);
		}
	}

	/// <summary>
	/// Starts a read with a text callback and an end callback. It then steps the host 0.1 s and
	/// sleeps 10 ms per round until the end callback fires or 5 s of wall time pass; a null end
	/// means neither callback ran.
	/// </summary>
	static (string, bool?) Read(float _timeOut)
	{
		string got = null;
		bool? ended = null;
		Beacon.ReadFirebaseWS(Legal.checkConsent, t => got = t, ok => ended = ok, _timeOut);
		Stopwatch watch = Stopwatch.StartNew();
		while (ended == null && watch.ElapsedMilliseconds < 5000)
		{
			Host.Step(0.1f);
			Thread.Sleep(10);
		}
		return (got, ended);
	}

	[Fact]
	public void ReadFirebaseWSHandsOnTheReply()
	{
		Fresh();
		(TcpListener server, Task serve) = Serve("Y");
		try
		{
			Assert.Equal(("Y", (bool?)true), Read(1000));
			// Waiting on serve lets the server task finish its write before finally stops the
			// listener.
			serve.Wait(5000);
		}
		finally
		{
			server.Stop();
			Environment.SetEnvironmentVariable("WWW_REDIRECT", null);
		}
	}

	[Fact]
	public void ReadFirebaseWSEndsFalseWithoutReplyInTime()
	{
		Fresh();
		(TcpListener server, Task serve) = Serve(null);
		try
		{
			// With a 0.5 s timeout and no reply, no text is handed on and the read ends with
			// false.
			Assert.Equal((null, (bool?)false), Read(0.5f));
		}
		finally
		{
			server.Stop();
			Environment.SetEnvironmentVariable("WWW_REDIRECT", null);
		}
	}
}

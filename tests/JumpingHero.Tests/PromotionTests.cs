/*
 * Exercises the home-screen promotion offer by pointing the http_proxy environment variable at
 * local servers before each game start. Proxy either launches a Python server script and reads the
 * port it reports, or points at a loopback port that nothing listens on, so connections fail.
 * ImageGone runs its own listener that serves a config but answers the image request with 404.
 * Both helpers save the previous http_proxy on construction and restore it in Dispose, so each is
 * used in a using block around one or more calls to Start. The tests then check the offer panel,
 * coins, cached images and the used-bundle record across restarts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

public class PromotionTests : GameTest
{
	// Points http_proxy at the promotion server stand-in (started here), or, when down, at a closed port.
	sealed class Proxy : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body changes the variable, so this holds
		/// whatever value, possibly null, Dispose has to put back.
		/// </summary>
		readonly string m_Old = Environment.GetEnvironmentVariable("http_proxy");
		readonly Process m_Server;

		public Proxy(bool up)
		{
			int port;
			if (up)
			{
				var dir = new DirectoryInfo(AppContext.BaseDirectory);
				// Walks up from the test output directory until a folder holding
				// stubs/promotion/server.py is found, so the tests have to run somewhere below a
				// directory that contains that script.
				while (!File.Exists(Path.Combine(dir.FullName, "stubs", "promotion", "server.py")))
					dir = dir.Parent;
				var info = new ProcessStartInfo("python3") { RedirectStandardOutput = true, RedirectStandardError = true };
				info.ArgumentList.Add(Path.Combine(dir.FullName, "stubs", "promotion", "server.py"));
				info.ArgumentList.Add("0");
				m_Server = Process.Start(info);
				// Standard error is redirected and drained asynchronously so the child cannot
				// stall on a full error pipe; standard output is read only for the port line.
				m_Server.BeginErrorReadLine();
				// The first line the script writes to standard output is parsed as the port, so
				// the constructor blocks until the server reports it.
				port = int.Parse(m_Server.StandardOutput.ReadLine());
			}
			else
			{
				// Binding port 0 lets the OS pick a free port, and stopping the listener straight
				// away leaves nothing listening there, so proxied requests are refused as if the
				// server were down.
				var listener = new TcpListener(IPAddress.Loopback, 0);
				listener.Start();
				port = ((IPEndPoint)listener.LocalEndpoint).Port;
				listener.Stop();
			}
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		}

		public void Dispose()
		{
			if (m_Server != null)
			{
				// Kill followed by WaitForExit makes sure the Python process is gone before the
				// next helper starts another one.
				m_Server.Kill();
				m_Server.WaitForExit();
			}
			Environment.SetEnvironmentVariable("http_proxy", m_Old);
		}
	}

	// Stands as the proxy for a promotion server that answers its config but 404 for its image.
	sealed class ImageGone : IDisposable
	{
		readonly string m_Old = Environment.GetEnvironmentVariable("http_proxy");
		readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);

		public ImageGone()
		{
			m_Listener.Start();
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port);
			// The accept loop runs on a background thread so it cannot keep the test process
			// alive; once Dispose stops the listener, the blocked accept throws and the caught
			// SocketException ends the loop.
			new Thread(() =>
			{
				try { while (true) Answer(m_Listener.AcceptTcpClient()); }
				catch (SocketException) { }
			}) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Serves one request per connection: a request line containing .php is taken as the config
		/// request and gets a 200 JSON body with a link, an image URL and a bundle id; any other
		/// request, such as the image fetch, gets 404.
		/// </summary>
		static void Answer(TcpClient client)
		{
			using (client)
			{
				var reader = new StreamReader(client.GetStream());
				bool config = reader.ReadLine().Contains(".php");
				// Reads the remaining headers up to the blank line and discards them;
				// Content-Length and Connection: close let the client read exactly the body and
				// finish.
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				byte[] body = Encoding.UTF8.GetBytes(config ? "{\"LinkUrl\":\"market://details?id=com.example.OtherGame\",\"ImageUrl\":\"http://promotion.example/gone.png\",\"bundleId\":\"com.example.OtherGame\"}" : "gone");
				client.GetStream().Write(Encoding.ASCII.GetBytes((config ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
				client.GetStream().Write(body);
			}
		}

		public void Dispose()
		{
			m_Listener.Stop();
			Environment.SetEnvironmentVariable("http_proxy", m_Old);
		}
	}

	static PanelGameHome Home => UIManager.Instance.PanelGameHome.GetComponent<PanelGameHome>();
	/// <summary>
	/// Checks the promotion layer's own active flag, not whether its parents are active.
	/// </summary>
	static bool Offered => UIManager.Instance.LayerPromotion.gameObject.activeSelf;

	/// <summary>
	/// Loads the game and runs a tenth of a second; the tests assert on the offer straight
	/// afterwards, so the proxied fetch has to settle within that time.
	/// </summary>
	void Start()
	{
		Load();
		Engine.Run(0.1f);
	}

	[Fact]
	public void TheOfferShowsItsImageAndItsTapPaysOnceAndTurnsTheHomeButtonBack()
	{
		using (new Proxy(true))
		{
			Start();
			Assert.True(Offered);
			Assert.False(UIManager.Instance.PanelGameHome.activeSelf);
			// The downloaded image is applied as an override sprite, and its texture height shows
			// it really came from the download.
			Assert.Equal(1100, UIManager.Instance.LayerPromotion.BtnPromotionImg.overrideSprite.texture.height);
			Assert.False(Home.ImgShare.activeSelf);
			Assert.True(Home.ImgPromotion.activeSelf);

			// The offer can be closed with its button or with Escape and reopened from the home
			// share button, which shows ImgPromotion instead of ImgShare while an offer is
			// pending.
			Assert.True(Engine.Click("BtnClosePromotion"));
			Assert.False(Offered);
			Assert.True(Engine.Click("BtnShareInHome"));
			Assert.True(Offered);
			Engine.Key(KeyCode.Escape);
			Assert.False(Offered);
			Assert.True(UIManager.Instance.PanelGameHome.activeSelf);
			// Escape closing the offer must not also quit the game.
			Assert.False(Engine.QuitRequested);
			Assert.True(Engine.Click("BtnShareInHome"));

			// A tap on the image pays 100 coins, opens the store link and turns the home button
			// back to sharing, so the next tap shares a screenshot instead of reopening the offer.
			Assert.True(Engine.Click("BtnPromotionImg"));
			Assert.Equal(100, LocalDatalManager.Instance.Coin);
			Assert.Contains("[Application] OpenURL(market://details?id=com.example.OtherGame)", Engine.Log);
			Assert.False(Offered);
			Assert.True(UIManager.Instance.PanelGameHome.activeSelf);
			Assert.True(RoleManager.Instance.Player.activeSelf);
			Assert.True(Home.ImgShare.activeSelf);
			Assert.False(Home.ImgPromotion.activeSelf);
			Assert.True(Engine.Click("BtnShareInHome"));
			Assert.False(Offered);
			Assert.Contains(Engine.Log, l => l.StartsWith("[HEPlatform] ShareWithScreenshot("));
			Assert.Empty(Errors());
		}
	}

	[Fact]
	public void AUsedBundleIsNotOfferedAgainAndTheGameStartsWithoutTheServer()
	{
		// With nothing listening on the proxy port, the game still has to reach the home screen
		// without logging errors.
		using (new Proxy(false))
		{
			Start();
			Assert.False(Offered);
			Assert.True(UIManager.Instance.PanelGameHome.activeSelf);
			Assert.True(Home.ImgShare.activeSelf);
			Assert.Empty(Errors());
		}
		// A config whose image answers 404 is not offered and leaves no png in DataPath.
		using (new ImageGone())
		{
			Start();
			Assert.Contains("LoadRemoteImage--->download failed", Engine.Log);
			Assert.False(Offered);
			Assert.Empty(Directory.GetFiles(DataPath, "*.png"));
		}
		// DataPath persists across the restarts inside this block: one png is cached, the next
		// start finds the saved config file, and once the image has been tapped the bundle counts
		// as used, so no offer appears and the coins stay at 100.
		using (new Proxy(true))
		{
			Start();
			Assert.True(Offered);
			Assert.Single(Directory.GetFiles(DataPath, "*.png"));
			Engine.Quit();
			Start();
			Assert.Contains("LoadRemoteConfig--->System.IO.File.Exists ", Engine.Log);
			Assert.True(Offered);
			Assert.True(Engine.Click("BtnPromotionImg"));
			Engine.Quit();
			Start();
			Assert.False(Offered);
			Assert.True(UIManager.Instance.PanelGameHome.activeSelf);
			Assert.True(Home.ImgShare.activeSelf);
			Assert.False(Home.ImgPromotion.activeSelf);
			Assert.Equal(100, LocalDatalManager.Instance.Coin);
			Assert.Empty(Errors());
		}
	}
}

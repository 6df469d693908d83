// Part of the stand-in for the Unity engine: WWW, a real HTTP GET through .NET's HttpClient
// (through the proxy that the standard http_proxy setting names when the request starts), polled by the frame loop.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly Task m_Request;
		readonly int m_Frame = Time.frameCount;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url)
		{
			this.url = url;
			m_Request = Get(url);
		}

		async Task Get(string url)
		{
			try
			{
				string proxy = Environment.GetEnvironmentVariable("http_proxy");
				using var client = new HttpClient(new HttpClientHandler { Proxy = string.IsNullOrEmpty(proxy) ? HttpClient.DefaultProxy : new WebProxy(proxy) });
				using HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false);
				m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
		}

		public string url { get; }
		public bool isDone => m_Request.IsCompleted;
		public string error => isDone ? m_Error : null;
		public byte[] bytes => isDone ? m_Bytes : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
		// From the frame after the request on, a poll waits for its end, so a run repeats exactly.
		public override bool keepWaiting => Time.frameCount == m_Frame || !m_Request.Wait(-1);
		public void Dispose() { }
	}
}

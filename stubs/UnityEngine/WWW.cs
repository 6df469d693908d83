// Part of the stand-in for the Unity engine: WWW, a real HTTP GET through .NET's HttpClient
// (which honours the standard http_proxy setting), polled by the frame loop.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();
		readonly Task m_Request;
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
				using HttpResponseMessage response = await s_Client.GetAsync(url).ConfigureAwait(false);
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
		public override bool keepWaiting => !isDone;
		public void Dispose() { }
	}
}

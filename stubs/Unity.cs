// Stand-in for the Unity engine (UnityEngine), which can't be had here: Debug prints, the frame
// time is set by whatever ticks the frames, a texture only holds the bytes it was made from
// (nothing draws it), and WWW downloads over real HTTP in the background.
// Setting: the environment variable WWW_BASE_URL, when set, takes the place of a URL's scheme and
// host, so that a download meant for a server out there reaches one on this machine.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public class Texture
	{
	}

	public class Texture2D : Texture
	{
		public readonly byte[] Bytes;

		public Texture2D(byte[] bytes)
		{
			Bytes = bytes;
		}
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> download;

		public WWW(string url)
		{
			var baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
			if (!string.IsNullOrEmpty(baseUrl)) url = baseUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
			download = client.GetByteArrayAsync(url);
		}

		/// <summary>
		/// Null until the download fails, then the reason.
		/// </summary>
		public string error
		{
			get { return download.IsFaulted ? download.Exception.InnerException.Message : null; }
		}

		public float progress
		{
			get { return download.IsCompleted ? 1f : 0f; }
		}

		public Texture2D texture
		{
			get { return download.IsCompletedSuccessfully ? new Texture2D(download.Result) : null; }
		}
	}
}

// Stand-in for Facebook's picture server: serves each stand-in user's picture (FB.Account and
// FB.Friends) at /{id}/picture on 127.0.0.1 and a free port, and 404 for a user without one.
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Facebook
{
	public static class PictureHost
	{
		/// <summary>
		/// Starts serving in the background and returns the base URL.
		/// </summary>
		public static string Start()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add(url);
			listener.Start();
			Task.Run(() => Serve(listener));
			return url;
		}

		static async Task Serve(HttpListener listener)
		{
			while (true)
			{
				var context = await listener.GetContextAsync();
				var path = context.Request.Url.AbsolutePath.Split('/');
				var user = FB.Friends.Append(FB.Account).FirstOrDefault(u => path.Length == 3 && path[2] == "picture" && u?.Id == path[1]);
				if (user?.Picture == null) context.Response.StatusCode = 404;
				else context.Response.OutputStream.Write(user.Picture);
				context.Response.Close();
			}
		}
	}
}

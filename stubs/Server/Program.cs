// Stand-in for the game's ad web service (it can't be had here): a small working server that answers /priority from a JSON file and logs /tracking reports.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class Server
{
	// Returns once listening; requests are served on a background thread until the listener is
	// stopped or closed.
	public static HttpListener Start(int port, string priorityFile)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Thread loop = new Thread(() => Serve(listener, priorityFile));
		loop.IsBackground = true;
		loop.Name = "Server";
		loop.Start();
		return listener;
	}

	private static void Serve(HttpListener listener, string priorityFile)
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) {
				// The listener was stopped or closed.
				return;
			}
			try {
				Answer(context, priorityFile);
			} catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException || e is InvalidOperationException) {
				Console.WriteLine("Server: answer failed: " + e.Message);
			}
		}
	}

	private static void Answer(HttpListenerContext context, string priorityFile)
	{
		HttpListenerRequest request = context.Request;
		string path = request.Url.AbsolutePath;
		bool get = request.HttpMethod == "GET";
		int status = 404;
		string body = "";
		if (get && path == "/priority") {
			// Read on every request, so a changed file is served at once.
			try {
				body = File.ReadAllText(priorityFile);
				status = 200;
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
				Console.WriteLine("Server: cannot read " + priorityFile + ": " + e.Message);
				status = 500;
			}
		} else if (get && path == "/tracking") {
			Console.WriteLine("Server: tracking report " + request.Url.Query.TrimStart('?'));
			body = "{}";
			status = 200;
		}
		Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + status);
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		HttpListenerResponse response = context.Response;
		response.StatusCode = status;
		response.ContentType = "application/json; charset=utf-8";
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.Close();
	}

	public static void Main(string[] args)
	{
		if (args.Length != 2) {
			Console.WriteLine("usage: Server PORT PRIORITYFILE");
			Environment.Exit(2);
		}
		int port = int.Parse(args[0]);
		Start(port, args[1]);
		Console.WriteLine("Server: listening on http://127.0.0.1:" + port + "/ (priority from " + args[1] + ")");
		Thread.Sleep(Timeout.Infinite);
	}
}

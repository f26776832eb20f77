// Stand-in for the game's server (config and coupons). It answers plain HTTP on loopback, both
// as a server and as the proxy that http_proxy points the game at: GET /config?wave_ver=N and
// GET /verifyCoupon?coupon=C, from config.json and coupons.csv beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class GameServer
{
	readonly TcpListener listener;
	readonly string config;
	readonly Dictionary<string, Dictionary<string, int>> coupons = new Dictionary<string, Dictionary<string, int>>();
	readonly HashSet<string> used = new HashSet<string>();
	/// <summary>The server's clock in Unix seconds; a test may set its own.</summary>
	public Func<long> Clock = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	public static GameServer Start(int port)
	{
		GameServer server = new GameServer(port, AppContext.BaseDirectory);
		Task.Run(server.Serve);
		return server;
	}

	GameServer(int port, string dataDir)
	{
		config = File.ReadAllText(Path.Combine(dataDir, "config.json"));
		string[] lines = File.ReadAllLines(Path.Combine(dataDir, "coupons.csv")).Where(l => l.Trim().Length > 0).ToArray();
		string[] header = lines[0].Split(',');
		foreach (string line in lines.Skip(1))
		{
			string[] cells = line.Split(',');
			Dictionary<string, int> reward = new Dictionary<string, int>();
			for (int i = 1; i < cells.Length; i++)
				if (int.Parse(cells[i]) > 0) reward[header[i]] = int.Parse(cells[i]);
			coupons[cells[0]] = reward;
		}
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
	}

	public void Stop() { listener.Stop(); }

	async Task Serve()
	{
		while (true)
		{
			TcpClient client;
			try { client = await listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Handle(client));
		}
	}

	void Handle(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			StringBuilder head = new StringBuilder();
			byte[] buffer = new byte[4096];
			while (!head.ToString().Contains("\r\n\r\n"))
			{
				int n = stream.Read(buffer, 0, buffer.Length);
				if (n == 0) return;
				head.Append(Encoding.ASCII.GetString(buffer, 0, n));
			}
			string[] request = head.ToString().Split("\r\n")[0].Split(' ');
			Uri uri = new Uri(new Uri("http://localhost"), request[1]);
			Dictionary<string, string> query = uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
			string body = null;
			lock (this)
			{
				if (uri.AbsolutePath == "/config") body = Config(query.TryGetValue("wave_ver", out string v) && int.TryParse(v, out int ver) ? ver : 0);
				else if (uri.AbsolutePath == "/verifyCoupon") body = Coupon(query.TryGetValue("coupon", out string c) ? c : "");
			}
			Console.WriteLine("GET " + uri.PathAndQuery + (body == null ? " 404" : " 200"));
			byte[] content = Encoding.UTF8.GetBytes(body ?? "{}");
			string status = body == null ? "404 Not Found" : "200 OK";
			byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(header, 0, header.Length);
			stream.Write(content, 0, content.Length);
		}
	}

	/// <summary>The tuning values and the current time; the wave plan only when it is newer than the client's.</summary>
	string Config(int clientWaveVersion)
	{
		using (JsonDocument doc = JsonDocument.Parse(config))
		using (MemoryStream ms = new MemoryStream())
		{
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
			{
				w.WriteStartObject();
				bool newer = doc.RootElement.GetProperty("wave_version").GetInt32() > clientWaveVersion;
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					if (newer || (p.Name != "wave_pattern" && p.Name != "wave_version")) p.WriteTo(w);
				w.WriteNumber("timestamp", Clock());
				w.WriteEndObject();
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}
	}

	string Coupon(string code)
	{
		if (!coupons.TryGetValue(code, out Dictionary<string, int> reward)) return "{\"result\":\"invalid\"}";
		if (!used.Add(code)) return "{\"result\":\"used_coupon\"}";
		return "{\"result\":\"success\"" + string.Concat(reward.Select(r => ",\"" + r.Key + "\":" + r.Value)) + "}";
	}

	public static void Main(string[] args)
	{
		GameServer server = Start(args.Length > 0 ? int.Parse(args[0]) : 8391);
		Console.WriteLine("game server on 127.0.0.1:" + server.Port);
		Thread.Sleep(Timeout.Infinite);
	}
}

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using Melreza;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does, from a fresh engine and its own saved-data file, with the
/// game server stand-in on a loopback port, and drives it through the start program's Host.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "smash-test-" + Guid.NewGuid().ToString("N") + ".json");
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	protected GameServer server;
	protected Host host;
	/// <summary>The server's clock for the next launch (Unix seconds).</summary>
	protected long serverTime = 1765000000;

	protected GameTest() { Console.SetOut(output); }

	public void Dispose()
	{
		server?.Stop();
		Console.SetOut(console);
		File.Delete(prefs);
		File.Delete(prefs + ".playgames.json");
	}

	/// <summary>Intro, loading, tap: the main scene after its first frames, with the server up or down.</summary>
	protected Host Launch(bool serverUp = true, int seed = 7)
	{
		server?.Stop();
		server = null;
		int port = 1;
		if (serverUp)
		{
			server = GameServer.Start(0);
			long time = serverTime;
			server.Clock = () => time;
			port = server.Port;
		}
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
			typeof(Purchaser).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		host = Host.Start(prefs, seed);
		host.Wait(1);
		Assert.True(host.Tap("tap"));
		host.Wait(0.5f);
		return host;
	}

	/// <summary>Launches and takes the first day's attendance reward, leaving the main panel.</summary>
	protected Host Main(bool serverUp = true)
	{
		Launch(serverUp);
		host.Tap("alert_ok");
		host.Tap("attendance_close");
		return host;
	}

	/// <summary>Starts a round past the tutorial, with the emitter held so the test places the enemies.</summary>
	protected void Play(bool holdEmitter = true)
	{
		GameProperty.Instance.SetDidShowTutorial(true);
		Assert.True(host.Tap("play"));
		if (holdEmitter) Game.emitController.emitDelay = 1e6f;
		host.Wait(2);
	}

	protected static GameController Game { get { return UnityEngine.Object.FindObjectOfType<GameController>(); } }
	protected static Hero Hero { get { return UnityEngine.Object.FindObjectOfType<Hero>(); } }

	/// <summary>Places an enemy of the wave plan's id at x, walking in from that side.</summary>
	protected static AIBase Spawn(int id, float x, float y = -1.94f)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(Game.emitController.enemysPrefebs[id], new Vector3(x, y, 0), Quaternion.identity);
		AIBase ai = go.GetComponentInChildren<AIBase>();
		ai.left = x < 0;
		return ai;
	}

	protected static GameObject Find(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
	}

	protected string Output { get { return output.ToString(); } }
	protected void NoErrors() { Assert.Empty(Engine.Errors); }
}

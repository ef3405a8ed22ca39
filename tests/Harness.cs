using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

// Job tests share the game's singletons, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The server stand-in on a free loopback port and the host's scenes, in this process, with
/// the game's static state as at a fresh start.</summary>
public sealed class Game : IDisposable
{
	public GameServer server;
	public readonly List<string> log = new List<string>();
	public Host host;
	readonly string folder = Directory.CreateTempSubdirectory().FullName;
	string prefs;

	public Game()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new GameServer(port, Data);
		Device("first");
	}

	public static readonly string Data = Path.Combine(AppContext.BaseDirectory, "Data");

	public string Url { get { return "http://127.0.0.1:" + server.Port + "/gameAPI/v2/"; } }

	/// <summary>Starts the game as a new launch: the statics of the game and its plugins as at load.</summary>
	public Game Launch(string fbUser = "")
	{
		foreach (Assembly a in new[] { typeof(GameManager).Assembly, typeof(FlurryAndroid).Assembly })
			foreach (Type t in a.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				t.TypeInitializer?.Invoke(null, null);
			}
		log.Clear();
		UnityEngine.Random.InitState(1);
		host = new Host(Url, prefs, fbUser, log.Add);
		Run("wait 2");
		return this;
	}

	public Game Run(params string[] commands)
	{
		foreach (string c in commands) host.Execute(c);
		return this;
	}

	/// <summary>What `show` prints, one line a string.</summary>
	public List<string> Show(string path = "")
	{
		int from = log.Count;
		host.Execute("show " + path);
		List<string> shown = log.Skip(from).Select(l => l.Trim()).ToList();
		log.RemoveRange(from, log.Count - from);
		return shown;
	}

	/// <summary>The next launch is on the named device, with PlayerPrefs of its own.</summary>
	public Game Device(string name)
	{
		prefs = Path.Combine(folder, name + ".json");
		return this;
	}

	/// <summary>A player past the first-run tutorial: one who has earned XP, saved and started again.</summary>
	public Game Player(string fbUser = "")
	{
		Launch(fbUser);
		UserDetails.GetInstance().xp = 10;
		UserDetails.GetInstance().SaveLocalData();
		Run("wait 1");
		return Launch(fbUser);
	}

	public Game GoFishing(string spot = "Newbie_Shallows")
	{
		return Run("click GoFishing", "click " + spot, "click GoFishing", "wait 2");
	}

	/// <summary>A flick of the device: the tilt jumps up between two frames.</summary>
	public Game Cast()
	{
		return Run("accel 0 -0.9 -0.5", "accel 0 -0.2 -0.5");
	}

	public bool WaitFor(Func<bool> condition, float seconds = 60)
	{
		for (float t = 0; t < seconds && !condition(); t += 0.5f) Run("wait 0.5");
		return condition();
	}

	/// <summary>Casts and lands the first fish that bites.</summary>
	public Game Catch()
	{
		Cast();
		Assert.True(WaitFor(() => FishManager.GetInstance().isHooked), "no fish bit");
		ReelIn();
		Assert.Equal(GameManager.GameState.GAMEOVER, GameManager.GetInstance().GetGameState());
		return this;
	}

	/// <summary>A field of the player data that the server keeps for this player.</summary>
	public string Saved(string field)
	{
		using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
		{
			string body = client.GetStringAsync(Url + "userdata.php?action=read&uid=" + UserDetails.GetInstance().uid).Result;
			using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(WebUtility.UrlDecode(body)))
				return doc.RootElement.GetProperty("PlayerData").GetProperty(field).GetString();
		}
	}

	/// <summary>Where the catch meter's tension pointer stands (0 left end, 380 right end).</summary>
	public float Tension()
	{
		return ((RectTransform)GameObject.Find("Canvas").transform.FindChild("FishCatchMeter/FishFightBarPanel/FishFightBarPointer")).anchoredPosition.x;
	}

	/// <summary>Reels in short pulls while the pointer is left of the middle of the green zone.</summary>
	public Game ReelIn(float seconds = 30)
	{
		for (float t = 0; t < seconds && FishManager.GetInstance().isHooked; t += 0.3f)
			Run(Tension() < 250 ? "hold 622 878 0.3" : "wait 0.3");
		return this;
	}

	public void NoExceptions()
	{
		Assert.True(PlayerLoop.exceptions.Count == 0, string.Join("\n", PlayerLoop.exceptions.Select(e => e.ToString())));
	}

	public void Dispose()
	{
		server.Dispose();
		Directory.Delete(folder, true);
	}
}

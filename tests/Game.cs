using System.Diagnostics;
using System.Globalization;
using System.Numerics;

using System.Net;
using System.Net.Sockets;

/// <summary>
/// Plays the example as a user does: a fresh process in its own folder (PlayerPrefs.txt lives there),
/// typed commands on standard input, everything it printed back.
/// </summary>
public static class Game
{
	static readonly string exampleDll = Path.Combine(AppContext.BaseDirectory, "example.dll");
	static readonly Lazy<int> adServer = new Lazy<int>(StartAdServer);

	public static string NewFolder() => Directory.CreateTempSubdirectory("game").FullName;

	/// <summary>Runs the commands; withAds points the game's requests at the ad-server stand-in, else at a closed port.</summary>
	public static string Play(string commands, string folder = null, bool withAds = false)
	{
		var start = new ProcessStartInfo("dotnet", $"\"{exampleDll}\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			WorkingDirectory = folder ?? NewFolder(),
		};
		start.Environment["http_proxy"] = $"http://127.0.0.1:{(withAds ? adServer.Value : ClosedPort())}";
		using var process = Process.Start(start);
		process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return output;
	}

	public static string[] Lines(string output) => output.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

	/// <summary>Runs the frames a few at a time with a look after each, so that short-lived toasts are seen.</summary>
	public static string Watch(int frames, int step = 10) => string.Concat(Enumerable.Repeat($"frames {step}; look; ", frames / step));

	/// <summary>Each "where NAME" line printed for the name: position and euler angles.</summary>
	public static List<(Vector3 at, Vector3 euler)> Where(string output, string name) =>
		Regex.Matches(output, $@"^{name} at \(([-\d.]+), ([-\d.]+), ([-\d.]+)\) euler \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)", RegexOptions.Multiline)
			.Select(m => (new Vector3(F(m, 1), F(m, 2), F(m, 3)), new Vector3(F(m, 4), F(m, 5), F(m, 6)))).ToList();

	static float F(Match m, int group) => float.Parse(m.Groups[group].Value, CultureInfo.InvariantCulture);

	/// <summary>Choose the controls on the intro and open the level select.</summary>
	public static string ToLevelSelect(string controls = "digital") => $"frames 45; click {controls}; frames 2";

	/// <summary>From the level select: open level N's briefing (unlocked first with F6) and load it.</summary>
	public static string Fly(int level, string controls = "digital") =>
		$"{ToLevelSelect(controls)}; press F6; click {level}; frames 3; press Return; frames 3";

	/// <summary>After Fly: throttle held and the nose raised, the plane climbs to about 4 m by z 15.</summary>
	public const string Climb = "frames 50; hold Space; hold DownArrow; frames 20; release DownArrow; frames 150";

	static int ClosedPort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>The ad-server stand-in that .ci/run started (ADSERVER_PORT), else one started here for the run.</summary>
	static int StartAdServer()
	{
		if (!int.TryParse(Environment.GetEnvironmentVariable("ADSERVER_PORT"), out int port))
		{
			port = ClosedPort();
			string root = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "stubs", "adserver", "serve.py"))) root = Path.GetDirectoryName(root);
			var server = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(root, "stubs", "adserver", "serve.py")}\" {port}"));
			AppDomain.CurrentDomain.ProcessExit += (_, _) => server.Kill();
		}
		for (int i = 0; i < 50; i++)
		{
			try
			{
				using var client = new TcpClient("127.0.0.1", port);
				break;
			}
			catch (SocketException)
			{
				Thread.Sleep(100);
			}
		}
		return port;
	}
}

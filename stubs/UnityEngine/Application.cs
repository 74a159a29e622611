// Stand-in for the Unity engine's services: time, saved preferences, the application, resources,
// the log and WWW (a real HTTP GET; the machine's proxy setting applies).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	/// <summary>Kept in PlayerPrefs.txt in the working folder, written on Save and when the run ends.</summary>
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values => values ??= System.IO.File.Exists(File)
			? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0) =>
			Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) =>
			Values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static void SetFloat(string key, float value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
		public static void DeleteAll() => Values.Clear();
		public static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
	}

	public enum RuntimePlatform { WindowsEditor, LinuxPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) => Engine.pendingLevel = index;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static void Quit() => Engine.quit = true;
	}

	public static class Resources
	{
		public static Object Load(string path, Type type) => Engine.prefabs.TryGetValue(path, out var prefab) ? prefab : null;
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<Task> inFlight = new List<Task>();
		readonly Task<byte[]> request;

		public WWW(string url)
		{
			request = client.GetByteArrayAsync(url);
			inFlight.Add(request);
		}

		/// <summary>The network answers within a frame: the frame waits for requests still in flight.</summary>
		internal static void Settle()
		{
			foreach (var task in inFlight) ((IAsyncResult)task).AsyncWaitHandle.WaitOne(client.Timeout);
			inFlight.Clear();
		}

		public bool isDone => request.IsCompleted;
		public float progress => isDone ? 1f : 0f;
		byte[] Body => request.IsCompletedSuccessfully ? request.Result : new byte[0];
		public string text => System.Text.Encoding.UTF8.GetString(Body);

		/// <summary>Sized from the PNG header; null when the body is no PNG.</summary>
		public Texture2D texture
		{
			get
			{
				byte[] b = Body;
				if (b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return null;
				return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
			}
		}

		public void LoadImageIntoTexture(Texture2D target)
		{
			Texture2D loaded = texture;
			if (loaded != null)
			{
				target.width = loaded.width;
				target.height = loaded.height;
			}
		}

		public void Dispose() { }
	}
}

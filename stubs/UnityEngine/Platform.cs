// Stand-in for the device side of the engine: saved settings (PlayerPrefs, kept in a plain file),
// the application, the screen, the mouse fed by the host, the orthographic main camera and WWW,
// a real HTTP GET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    /// <summary>Kept in the file that the setting PLAYERPREFS_FILE names (default playerprefs.txt), so progress lasts between runs.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        static string loadedFrom;

        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        internal static void Reload() => loadedFrom = null;

        static void Load()
        {
            if (loadedFrom == Path) return;
            loadedFrom = Path;
            ints.Clear();
            strings.Clear();
            if (!File.Exists(Path)) return;
            foreach (string[] line in File.ReadAllLines(Path).Select(l => l.Split('\t', 3)).Where(l => l.Length == 3))
            {
                if (line[0] == "int") ints[line[1]] = int.Parse(line[2]);
                else strings[line[1]] = line[2];
            }
        }

        static void Save() => File.WriteAllLines(Path,
            ints.Select(p => "int\t" + p.Key + "\t" + p.Value).Concat(strings.Select(p => "string\t" + p.Key + "\t" + p.Value)));

        public static int GetInt(string key, int defaultValue = 0)
        {
            Load();
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            Load();
            return strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        /// <summary>The file is written only when a value changes (some scripts set one every frame).</summary>
        public static void SetInt(string key, int value)
        {
            Load();
            if (ints.TryGetValue(key, out int old) && old == value) return;
            ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Load();
            if (strings.TryGetValue(key, out string old) && old == value) return;
            strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Load();
            ints.Clear();
            strings.Clear();
            Save();
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);

        public static void Quit() => Player.quit = true;

        /// <summary>Offline while the setting OFFLINE=1 says so.</summary>
        public static NetworkReachability internetReachability =>
            Environment.GetEnvironmentVariable("OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Screen
    {
        public static int width = 720, height = 1280;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Input
    {
        static bool down, held, up;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>The host's mouse for the coming frame, in screen pixels.</summary>
        public static void Feed(Vector3 position, bool pressed, bool holding, bool released)
        {
            mousePosition = position;
            down = pressed;
            held = holding;
            up = released;
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    /// <summary>Orthographic, 720 x 1280 pixels, 100 pixels a unit, centred on its position.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            new Vector3(transform.position.x + (position.x - 360) / 100f, transform.position.y + (position.y - 640) / 100f, 0);

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(position));
    }

    /// <summary>A real HTTP GET, made when it is built; http_proxy, read at each request, points it at a proxy.</summary>
    public class WWW
    {
        public string text { get; }
        public string error { get; }

        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            try
            {
                using var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) };
                using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                using HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
    }
}

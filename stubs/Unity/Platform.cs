// Stand-in for Unity's platform services (Application, Debug, PlayerPrefs, SystemInfo, TextEditor and the
// clipboard, WWW and WWWForm): not the engine. PlayerPrefs live in a file (PLAYERPREFS_FILE, else under the
// user's config folder); WWW posts for real, its address rewritten by WWW_URL_MAP ("from-prefix=to-prefix").
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// Fixed at LinuxPlayer whatever the host, whereas Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        // Set by Quit; the host reads it and ends (not Unity's).
        public static bool isQuitting { get; internal set; }

        public static void Quit() { PlayerPrefs.Save(); isQuitting = true; }
        /// <summary>
        /// Only writes the address to the console, whereas Unity hands it to the system's browser
        /// or URL handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        // A blank (black) PNG of the screen's size, whatever the file's extension, as Unity writes PNG.
        public static void CaptureScreenshot(string filename)
        {
            // The file is written at once, whereas Unity writes it after the frame has rendered.
            int w = Screen.width, h = Screen.height;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + w * 3];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] ihdr = new byte[13];
            PutBigEndian(ihdr, 0, w); PutBigEndian(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(filename, png.ToArray());
        }

        static void PutBigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            PutBigEndian(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] tail = new byte[4];
            PutBigEndian(tail, 0, (int)~crc);
            s.Write(head); s.Write(data); s.Write(tail);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    // Read from the file on first use; written by Save (and by Application.Quit, as Unity saves on quitting).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string path;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "AnatomyStudy", "prefs");
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[1]), v = Unescape(p[2]);
                        values[key] = p[0] == "i" ? int.Parse(v) : v;
                    }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save()
        {
            if (values == null) return;
            StringBuilder sb = new StringBuilder();
            foreach (var kv in values)
                sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        // Forgets what is not saved; the file is read again on next use (a restart, for tests).
        internal static void Reset() => values = null;

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    public static class SystemInfo
    {
        static string id;

        // A hash of the machine id (else the host name): stable on one machine.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id != null) return id;
                string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                return id = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
            }
        }
    }

    public static class GUIUtility
    {
        // The clipboard.
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class TextEditor
    {
        bool selected;
        public string text { get; set; } = "";
        public void SelectAll() => selected = true;
        public void Copy()
        {
            if (!selected) return;
            GUIUtility.systemCopyBuffer = text;
            // Also echoes the copied text to the console, which Unity's TextEditor does not.
            Console.WriteLine("Copied: " + text);
        }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
        public void AddField(string fieldName, string value, Encoding e) => fields.Add(HttpUtility.UrlEncode(fieldName, e) + "=" + HttpUtility.UrlEncode(value, e));
        internal byte[] data => Encoding.ASCII.GetBytes(string.Join("&", fields));
    }

    // A form POST on a background task. error is set on a transport failure or a non-2xx answer.
    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        volatile bool done;
        string err, body = "";

        public WWW(string url, WWWForm form)
        {
            string map = Environment.GetEnvironmentVariable("WWW_URL_MAP");
            int eq = map?.IndexOf('=') ?? -1;
            if (eq > 0 && url.StartsWith(map.Substring(0, eq), StringComparison.Ordinal)) url = map.Substring(eq + 1) + url.Substring(eq);
            this.url = url;
            byte[] data = form.data;
            Task.Run(async () =>
            {
                try
                {
                    ByteArrayContent content = new ByteArrayContent(data);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    using HttpResponseMessage r = await http.PostAsync(url, content);
                    body = Encoding.UTF8.GetString(await r.Content.ReadAsByteArrayAsync());
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { err = e.Message; }
                done = true;
            });
        }

        public string url { get; }
        public bool isDone => done;
        public string error => done ? err : null;
        public string text => done ? body : "";
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace but call nothing in it.
    public static class SceneManager { }
}

// Stand-in for the app's backend server (HttpDef.URL): NOT the real server. A plain HTTP server on
// 127.0.0.1 answering the form posts the scripts make with flat JSON objects of strings.
// Sign-in: User/GetCode prints the code on the log in place of a text message; User/Login checks it;
// User/AutoLogin knows numbers that signed in (in memory only). Billing answers unpaid: orders are
// paid only by MarkPaid, an in-process call made by tests; receipt checks and restore find nothing.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

public class BackendServer : IDisposable
{
    // Module of each buy type UI_SelectBuy sends, its price key suffix, and what it unlocks.
    static readonly Dictionary<string, string[]> Unlocks = new Dictionary<string, string[]>
    {
        { "zhenjiu_all", new[] { "zhenjiu", "ceshi" } },
        { "zhenjiu_zhenjiu", new[] { "zhenjiu" } },
        { "zhenjiu_ceshi", new[] { "ceshi" } },
        { "zhenjiu_xuewei", new[] { "xuewei" } },
        { "zhenjiu_jirou", new[] { "jirou" } },
    };
    static readonly Dictionary<string, string> Costs = new Dictionary<string, string>
    {
        { "all", "98" }, { "zhenjiu", "68" }, { "ceshi", "30" }, { "xuewei", "45" }, { "jirou", "45" },
    };
    static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    class Order { public string User, Type; public bool Paid; }

    readonly int version;
    readonly TextWriter log;
    readonly HttpListener listener = new HttpListener();
    readonly object gate = new object();
    readonly Random random = new Random();
    readonly Dictionary<string, string> codes = new Dictionary<string, string>();          // number -> last code
    readonly Dictionary<string, string> devices = new Dictionary<string, string>();        // device id -> number
    readonly HashSet<string> signedIn = new HashSet<string>();
    readonly Dictionary<string, HashSet<string>> bought = new Dictionary<string, HashSet<string>>(); // number -> modules bought
    readonly Dictionary<int, Order> orders = new Dictionary<int, Order>();
    int nextOrder = 1001;
    Thread thread;

    public int Port { get; private set; }
    public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

    /// <summary>port 0 picks a free port (see Port); newestVersion is what Version/GetVersionInfo_by_type reports.</summary>
    public BackendServer(int port = 5080, int newestVersion = 8, TextWriter log = null)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Port = port;
        version = newestVersion;
        this.log = TextWriter.Synchronized(log ?? Console.Out);
    }

    public void Start()
    {
        listener.Prefixes.Add(Url);
        listener.Start();
        thread = new Thread(Serve) { IsBackground = true, Name = "backend" };
        thread.Start();
    }

    public void Stop()
    {
        if (!listener.IsListening) return;
        listener.Close();
        thread.Join();
    }

    public void Dispose() { Stop(); }

    /// <summary>The test's own call: marks an open order paid and gives its user what it buys. False for an unknown order.</summary>
    public bool MarkPaid(string orderId)
    {
        lock (gate)
        {
            int id;
            Order order;
            if (!int.TryParse(orderId, out id) || !orders.TryGetValue(id, out order)) return false;
            order.Paid = true;
            Bought(order.User).UnionWith(Unlocks[order.Type]);
            return true;
        }
    }

    void Serve()
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { return; } // closed by Stop
            string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string path = ctx.Request.Url.AbsolutePath.Trim('/');
            Dictionary<string, string> reply;
            lock (gate) reply = Answer(path, HttpUtility.ParseQueryString(body, Encoding.UTF8));
            byte[] bytes = Encoding.UTF8.GetBytes(reply == null ? "{}" : JsonSerializer.Serialize(reply, Json));
            try
            {
                ctx.Response.StatusCode = reply == null ? 404 : 200;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { return; } // closed by Stop while answering
            log.WriteLine("backend: " + path + " -> " + ctx.Response.StatusCode);
        }
    }

    Dictionary<string, string> Answer(string path, NameValueCollection f)
    {
        string user = f["username"] ?? "", code;
        switch (path)
        {
            case "Version/GetVersionInfo_by_type":
                return new Dictionary<string, string>
                {
                    { "version", version.ToString() },
                    { "version_info", "版本 " + version + "\\n- 修正已知问题\\n- 提升模型加载速度" },
                    { "down_url", "https://www.anatomy-model.example/download/zhenjiu_" + (f["platform"] ?? "pc") + "_" + version },
                };
            case "User/GetCode":
                // The app asks for 11 or more characters that parse as a whole number; here only digits pass.
                if (user.Length < 11 || !long.TryParse(user, NumberStyles.None, CultureInfo.InvariantCulture, out _))
                    return Refuse("手机号码格式错误");
                code = random.Next(100000, 1000000).ToString();
                codes[user] = code;
                log.WriteLine("text message to " + user + ": code " + code);
                return new Dictionary<string, string> { { "error_code", "0" } };
            case "User/Login":
                if (!codes.TryGetValue(user, out code) || code != f["code"]) return Refuse("验证码错误");
                return SignedIn(user, f["dev_num"]);
            case "User/AutoLogin":
                if (!signedIn.Contains(user)) return Refuse("请重新登录");
                return SignedIn(user, f["dev_num"]);
            case "Pay/get_cost_by_type":
                string type = f["type"] ?? "";
                if (!Unlocks.ContainsKey(type)) return Refuse("未知的购买类型");
                string dev = f["dev_num"] ?? "", owner;
                int id = nextOrder++;
                orders[id] = new Order { User = devices.TryGetValue(dev, out owner) ? owner : dev, Type = type };
                string module = type.Substring("zhenjiu_".Length);
                return new Dictionary<string, string>
                {
                    { "order_id", id.ToString() }, { "product_id", Product(module) }, { "init_cost", Costs[module] },
                };
            case "Pay/CheckBuyInfo_by_type":
                int oid;
                Order order;
                if (!int.TryParse(f["order_id"], out oid) || !orders.TryGetValue(oid, out order))
                    return new Dictionary<string, string> { { "error_code", "2" } };
                if (!order.Paid) return new Dictionary<string, string> { { "error_code", "1" } };
                Dictionary<string, string> paid = Permissions(order.User);
                paid["error_code"] = "0";
                return paid;
            case "Pay/IOSPayCheck_by_type":
            case "Pay/PaypalCheck_by_type":
            case "Pay/IOSResoreBuy_by_type":
                // No receipt is ever valid here: nothing paid, and no permission keys to overwrite.
                return new Dictionary<string, string> { { "error_code", "1" } };
        }
        return null;
    }

    static Dictionary<string, string> Refuse(string text) { return new Dictionary<string, string> { { "result", text } }; }

    static string Product(string module) { return "com.anatomymodel.zhenjiu." + module; }

    HashSet<string> Bought(string user)
    {
        HashSet<string> set;
        if (!bought.TryGetValue(user, out set)) bought[user] = set = new HashSet<string>();
        return set;
    }

    Dictionary<string, string> SignedIn(string user, string dev)
    {
        signedIn.Add(user);
        if (!string.IsNullOrEmpty(dev)) devices[dev] = user;
        return Permissions(user);
    }

    Dictionary<string, string> Permissions(string user)
    {
        HashSet<string> set = Bought(user);
        Dictionary<string, string> d = new Dictionary<string, string>();
        foreach (string m in new[] { "zhenjiu", "xuewei", "jirou", "ceshi" }) d["is_unlock_" + m] = set.Contains(m) ? "True" : "False";
        foreach (KeyValuePair<string, string> c in Costs)
        {
            d["cost_" + c.Key] = c.Value;
            d["pro_" + c.Key] = Product(c.Key);
        }
        return d;
    }
}

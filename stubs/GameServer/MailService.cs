// Stand-in for the game's mail HTTP service: JSON posts to /mail/checkNewMail, /mail/getMailList, /mail/readMail,
// /mail/deleteMail and /mail/redeemCode on loopback, keeping each account's mails; the game server claims attachments through Claim.
// Beside it, the more-games list (GET /moregames/games.json) from moregames.json next to mails.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public class MailService
{
    class Mail
    {
        public string id, type, state, title, rewards, content;
        public long createTime;
    }

    class Account
    {
        public int validDays;
        public List<Mail> mails = new List<Mail>();
        public HashSet<string> redeemed = new HashSet<string>();
    }

    readonly JsonObject seed;
    readonly string moreGames;
    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    readonly object gate = new object();
    HttpListener listener;
    int nextId = 1;

    /// <summary>The welcome mails every new account gets and the redeem codes come from a JSON file.</summary>
    public MailService(string dataFile)
    {
        seed = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
        string list = Path.Combine(Path.GetDirectoryName(dataFile), "moregames.json");
        moreGames = File.Exists(list) ? File.ReadAllText(list) : null;
    }

    /// <summary>The service's base: the setting GAME_HTTP, else this machine.</summary>
    public static string DefaultBase()
    {
        string setting = Environment.GetEnvironmentVariable("GAME_HTTP");
        return string.IsNullOrEmpty(setting) ? "http://127.0.0.1:39002" : setting.TrimEnd('/');
    }

    public void Start(string baseUrl)
    {
        listener = new HttpListener();
        listener.Prefixes.Add(baseUrl.TrimEnd('/') + "/");
        listener.Start();
        Task.Run(Serve);
    }

    public void Stop()
    {
        listener.Close();
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            string reply = Handle(context.Request.Url.AbsolutePath, body);
            byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
            context.Response.StatusCode = reply == null ? 404 : 200;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    /// <summary>Answers one request: the path and the posted JSON give the reply JSON (null for an unknown path).</summary>
    public string Handle(string path, string body)
    {
        if (path == "/moregames/games.json") return moreGames;
        JsonObject req = string.IsNullOrEmpty(body) ? new JsonObject() : JsonNode.Parse(body).AsObject();
        string mailId = (string)req["mail_id"];
        lock (gate)
        {
            Account account = Get((string)req["id"] ?? "");
            switch (path)
            {
                case "/mail/checkNewMail":
                    return Reply(0, new JsonObject { ["new_mail"] = account.mails.Exists(m => m.state == "0") ? "1" : "0" });
                case "/mail/getMailList":
                    long oldest = Now() - account.validDays * 86400L;
                    account.mails.RemoveAll(m => m.createTime < oldest);
                    var list = new JsonArray();
                    foreach (Mail m in account.mails)
                        list.Add(new JsonObject { ["id"] = m.id, ["type"] = m.type, ["state"] = m.state, ["title"] = m.title, ["rewards"] = m.rewards, ["content"] = m.content, ["create_time"] = m.createTime.ToString() });
                    return Reply(0, new JsonObject { ["valid_days"] = account.validDays, ["mails"] = list });
                case "/mail/readMail":
                    Mail read = account.mails.Find(m => m.id == mailId);
                    if (read == null) return Reply(1, null);
                    if (read.state == "0") read.state = "1";
                    return Reply(0, null);
                case "/mail/deleteMail":
                    return Reply(account.mails.RemoveAll(m => m.id == mailId) > 0 ? 0 : 1, null);
                case "/mail/redeemCode":
                    string code = (string)req["code"] ?? "";
                    JsonObject codes = seed["codes"]?.AsObject();
                    if (codes == null || !codes.ContainsKey(code) || !account.redeemed.Add(code)) return Reply(1, null);
                    account.mails.Insert(0, NewMail(codes[code].AsObject()));
                    return Reply(0, null);
                default:
                    return null;
            }
        }
    }

    /// <summary>Takes a mail's attachment once: its (item id, count) pairs, or null when the mail is gone or already claimed.</summary>
    public List<KeyValuePair<uint, uint>> Claim(string accountId, string mailId)
    {
        lock (gate)
        {
            Mail mail = Get(accountId).mails.Find(m => m.id == mailId);
            if (mail == null || mail.state == "2") return null;
            var items = new List<KeyValuePair<uint, uint>>();
            foreach (JsonNode item in JsonNode.Parse(mail.rewards)["items"].AsArray())
                items.Add(new KeyValuePair<uint, uint>((uint)item["item_id"], (uint)item["item_num"]));
            if (items.Count == 0) return null;
            mail.state = "2";
            return items;
        }
    }

    /// <summary>How many days a mail is kept (7, 15 or 30).</summary>
    public void SetValidDays(string accountId, int days)
    {
        lock (gate) Get(accountId).validDays = days;
    }

    Account Get(string accountId)
    {
        Account account;
        if (accounts.TryGetValue(accountId, out account)) return account;
        account = new Account { validDays = (int)seed["valid_days"] };
        foreach (JsonNode m in seed["mails"].AsArray()) account.mails.Add(NewMail(m.AsObject()));
        accounts[accountId] = account;
        return account;
    }

    Mail NewMail(JsonObject m)
    {
        return new Mail { id = (nextId++).ToString(), type = (string)m["type"] ?? "1", state = "0", title = (string)m["title"], content = (string)m["content"], rewards = m["rewards"].ToJsonString(), createTime = Now() };
    }

    static long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    static string Reply(int status, JsonObject data)
    {
        var reply = new JsonObject { ["status"] = status };
        if (data != null) reply["data"] = data;
        return reply.ToJsonString();
    }
}

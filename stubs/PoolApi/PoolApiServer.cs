// Stand-in for the pool account's HTTP API, whose server cannot be had here.
// On 127.0.0.1 at the port given on the command line it keeps, in memory, the accounts, the destination types,
// each user's payout destinations and the payouts, and answers form POSTs in the JSON shapes of src/API/*.cs.
// Run: mono PoolApi.exe <port> <email> <password> [balance]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace PoolApiStandIn
{
    public class PoolApiServer
    {
        private class Account
        {
            public string Email, Password, ApiKey;
            public double Balance;
            public List<Dictionary<string, object>> Destinations = new List<Dictionary<string, object>>();
            public List<Dictionary<string, object>> Payouts = new List<Dictionary<string, object>>();
        }

        // destination types by number; PayOutWind picks its currency icon by their order
        private static readonly string[] Types = { "Bitcoin", "QIWI", "Payeer EUR", "Payeer USD", "Phone Number (rus)", "Yandex Money", "WebMoney RUB" };

        private readonly List<Account> Accounts = new List<Account>();
        private readonly HttpListener Listener = new HttpListener();
        private readonly JavaScriptSerializer Json = new JavaScriptSerializer();
        private readonly object ForLock = new object();
        private int NextId = 1;

        public PoolApiServer(int port)
        {
            Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public void AddAccount(string email, string password, double balance)
        {
            lock (ForLock)
                Accounts.Add(new Account { Email = email, Password = password, Balance = balance, ApiKey = Guid.NewGuid().ToString("N") });
        }

        public void Start()
        {
            Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            Listener.Stop();
        }

        private void Serve()
        {
            while (Listener.IsListening)
            {
                try
                {
                    HttpListenerContext context = Listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string action = context.Request.Url.AbsolutePath.Trim('/');
                    byte[] answer;
                    lock (ForLock)
                        answer = Encoding.UTF8.GetBytes(Json.Serialize(Answer(action, HttpUtility.ParseQueryString(body))));
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = answer.Length;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        private static Dictionary<string, object> Reply(string action, Dictionary<string, object> data)
        {
            return new Dictionary<string, object> { { "action", action }, { "data", data } };
        }

        private static Dictionary<string, object> Result(string action, string result)
        {
            return Reply(action, new Dictionary<string, object> { { "result", result } });
        }

        private Dictionary<string, object> Answer(string action, NameValueCollection form)
        {
            if (action == "login")
            {
                Account found = Accounts.FirstOrDefault(a => a.Email == form["email"] && a.Password == form["password"]);
                return Reply(action, new Dictionary<string, object> { { "email", form["email"] }, { "apiKey", found == null ? "" : found.ApiKey } });
            }
            Account account = Accounts.FirstOrDefault(a => a.ApiKey == form["apiKey"]);
            if (account == null)
                return Result(action, "not signed in");
            switch (action)
            {
                case "destination_types":
                    Dictionary<string, object> types = new Dictionary<string, object>();
                    for (int i = 0; i < Types.Length; i++)
                        types.Add((i + 1).ToString(), Types[i]);
                    return Reply(action, new Dictionary<string, object> { { "types", types } });
                case "destinations":
                    return Reply(action, new Dictionary<string, object> { { "destinations", account.Destinations } });
                case "add_destination":
                    return SaveDestination(action, account, form, new Dictionary<string, object> { { "id", NextId++ } });
                case "edit_destination":
                    return SaveDestination(action, account, form, FindDestination(account, form["id"]));
                case "delete_destination":
                    Dictionary<string, object> deleted = FindDestination(account, form["id"]);
                    if (deleted == null)
                        return Result(action, "no such destination");
                    account.Destinations.Remove(deleted);
                    return Result(action, "success");
                case "payout":
                    return Payout(action, account, form);
            }
            return Result(action, "unknown action");
        }

        private static Dictionary<string, object> FindDestination(Account account, string id)
        {
            return account.Destinations.FirstOrDefault(d => d["id"].ToString() == id);
        }

        private Dictionary<string, object> SaveDestination(string action, Account account, NameValueCollection form, Dictionary<string, object> dest)
        {
            int type;
            if (dest == null)
                return Result(action, "no such destination");
            if (!int.TryParse(form["type"], out type) || type < 1 || type > Types.Length)
                return Result(action, "unknown destination type");
            if (string.IsNullOrWhiteSpace(form["data"]))
                return Result(action, "empty destination");
            bool isDefault = form["default"] == "1" || account.Destinations.Count == 0;
            if (isDefault)
                account.Destinations.ForEach(d => d["default"] = 0);
            dest["type"] = Types[type - 1];
            dest["data"] = form["data"];
            dest["comment"] = form["comment"] ?? "";
            dest["default"] = isDefault ? 1 : (dest.ContainsKey("default") ? dest["default"] : 0);
            if (!account.Destinations.Contains(dest))
                account.Destinations.Add(dest);
            return Reply(action, new Dictionary<string, object> { { "result", "success" }, { "id", dest["id"] }, { "data", dest["data"] } });
        }

        private Dictionary<string, object> Payout(string action, Account account, NameValueCollection form)
        {
            double amount;
            if (FindDestination(account, form["destination_id"]) == null)
                return Result(action, "no such destination");
            if (!double.TryParse((form["amount"] ?? "").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out amount) || amount <= 0)
                return Result(action, "invalid amount");
            if (amount > account.Balance)
                return Result(action, "insufficient balance");
            account.Balance -= amount;
            account.Payouts.Add(new Dictionary<string, object> { { "destination_id", form["destination_id"] }, { "amount", form["amount"] } });
            return Reply(action, new Dictionary<string, object> { { "amount", form["amount"] }, { "result", "success" }, { "destination_id", form["destination_id"] } });
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            PoolApiServer server = new PoolApiServer(int.Parse(args[0]));
            server.AddAccount(args[1], args[2], args.Length > 3 ? double.Parse(args[3], CultureInfo.InvariantCulture) : 1.0);
            server.Start();
            Console.WriteLine("Pool account API stand-in on http://127.0.0.1:{0}/", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

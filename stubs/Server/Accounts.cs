// Stand-in for the app's backend web services (not its code): the accounts (a parent with its children)
// read from accounts.json, and the sign-in sessions kept in sessions.json beside it. Every account is
// unsubscribed; only code in the tests can mark one paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Server
{
    public class Child
    {
        [JsonProperty("id")] public string Id;
        [JsonProperty("firstname")] public string FirstName;
        [JsonProperty("gender")] public string Gender;
        [JsonProperty("tickets")] public int Tickets;
    }

    public class Account
    {
        [JsonProperty("id")] public string Id;
        [JsonProperty("email")] public string Email;
        [JsonProperty("password")] public string Password;
        [JsonProperty("firstname")] public string FirstName;
        [JsonProperty("lastname")] public string LastName;
        [JsonProperty("type")] public string Type;
        [JsonProperty("children")] public List<Child> Children = new List<Child>();

        /// <summary>Never read from or written to the data file.</summary>
        [JsonIgnore] internal bool Paid;
    }

    public class Session
    {
        [JsonProperty("token")] public string Token;
        [JsonProperty("content_hash")] public string ContentHash;
        [JsonProperty("account")] public string AccountId;
        [JsonProperty("user")] public string UserId;
    }

    public class Accounts
    {
        class AccountsFile { [JsonProperty("accounts")] public List<Account> Accounts = new List<Account>(); }

        readonly string m_dir;
        public readonly List<Account> All;
        readonly Dictionary<string, Session> m_sessions;

        public Accounts(string dir)
        {
            m_dir = dir;
            All = JsonConvert.DeserializeObject<AccountsFile>(File.ReadAllText(Path.Combine(dir, "accounts.json"))).Accounts;
            string sessions = Path.Combine(dir, "sessions.json");
            m_sessions = File.Exists(sessions) ? JsonConvert.DeserializeObject<Dictionary<string, Session>>(File.ReadAllText(sessions)) : new Dictionary<string, Session>();
        }

        public Account Find(string email)
        {
            return All.FirstOrDefault(a => string.Equals(a.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        public Account ById(string id) { return All.FirstOrDefault(a => a.Id == id); }

        public Session SessionFor(string token)
        {
            Session s;
            return token != null && m_sessions.TryGetValue(token, out s) ? s : null;
        }

        /// <summary>A new session on the account, with a fresh token and content hash.</summary>
        public Session Open(Account account)
        {
            Session s = new Session { Token = NewId(), ContentHash = NewId(), AccountId = account.Id, UserId = account.Id };
            m_sessions[s.Token] = s;
            SaveSessions();
            return s;
        }

        public void SaveSessions()
        {
            File.WriteAllText(Path.Combine(m_dir, "sessions.json"), JsonConvert.SerializeObject(m_sessions, Formatting.Indented));
        }

        static string NewId() { return Guid.NewGuid().ToString("N"); }

        /// <summary>Lower-case hex SHA-512 of the UTF-8 text, as the app hashes its session.</summary>
        public static string Hash(string text)
        {
            using (SHA512 sha = SHA512.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""))).Replace("-", "").ToLowerInvariant();
        }
    }
}

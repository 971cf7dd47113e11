// Stand-in for the app's backend web services (not its code), its activity side: process_event takes the batches
// of activity events the app reports for the signed-in account's children (start, end with the points earned,
// cancel, favourites added and deleted), adds the points to the child's tickets (accounts.json), keeps each child's
// favourite videos (favorites.json) and every event (events.json), and answers the children's ticket totals; a
// batch from an unknown session, or naming a member that is not a child of the account, is refused with an empty
// payload and nothing of it is kept. popup_response keeps the app's answers to its popups (popup_responses.json).
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class Backend
    {
        JObject ProcessEvent(JArray args, Session session)
        {
            JObject batch = args.ElementAtOrDefault(0) as JObject;
            JArray events = batch != null ? batch["events"] as JArray : null;
            Account account = session != null ? Accounts.ById(session.AccountId) : null;
            if (account == null || events == null || events.Any(e => !account.Children.Exists(c => c.Id == (string)e["member_id"])))
                return new JObject { ["success"] = false, ["payload"] = new JArray() };
            JObject favorites = Data("favorites.json", new JObject());
            JArray log = Data("events.json", new JArray());
            foreach (JObject e in events)
            {
                Child child = account.Children.Find(c => c.Id == (string)e["member_id"]);
                JArray kept = favorites[child.Id] as JArray ?? new JArray();
                switch ((string)e["event_type"])
                {
                    case "end_activity":
                        child.Tickets += int.Parse((string)e["custom_points"] ?? "0");
                        break;
                    case "add_favorites":
                        foreach (JToken cid in e["activity_ids"] ?? new JArray())
                            if (!kept.Any(k => (string)k == (string)cid)) kept.Add((string)cid);
                        break;
                    case "delete_favorites":
                        foreach (JToken activity in e["activities"] ?? new JArray())
                            foreach (JToken k in kept.Where(k => (string)k == (string)activity["activity_id"]).ToList()) k.Remove();
                        break;
                }
                favorites[child.Id] = kept;
                log.Add(e);
            }
            File.WriteAllText(Path.Combine(m_dir, "accounts.json"), JsonConvert.SerializeObject(new { accounts = Accounts.All }, Formatting.Indented));
            Save("favorites.json", favorites);
            Save("events.json", log);
            return Ok(new JObject { ["updated_ticket_count"] = new JObject(account.Children.Select(c => new JProperty(c.Id, c.Tickets))) });
        }

        JObject PopupResponse(JArray args)
        {
            JArray responses = Data("popup_responses.json", new JArray());
            responses.Add(new JObject { ["popup"] = args.ElementAtOrDefault(0), ["response"] = args.ElementAtOrDefault(1) });
            Save("popup_responses.json", responses);
            return Ok(new JObject());
        }

        T Data<T>(string file, T empty) where T : JToken
        {
            string path = Path.Combine(m_dir, file);
            return File.Exists(path) ? (T)JToken.Parse(File.ReadAllText(path)) : empty;
        }

        void Save(string file, JToken data)
        {
            File.WriteAllText(Path.Combine(m_dir, file), data.ToString(Formatting.Indented));
        }
    }
}

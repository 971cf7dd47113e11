// Stand-in for the app's backend (not its code), its purchase side: the page the app posts a store receipt to
// (member_Id, receipt-data, transaction_id). Checking the receipt with the store is a billing service and is not
// rebuilt: a purchase counts only for an account that is paid, which only test code can mark. A counted purchase is
// kept in DIR/purchases.json (transaction -> account) and answered with where the member goes now and the purchase's
// tracking events; a kept transaction posted without a member (a restore on a new install) is answered with its
// owner's sign-in; anything else is refused with the reason. Replies are the page's JSON: success "TRUE"/"FALSE".
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class Backend
    {
        public const string PurchasePage = "/xml/service/ela/process_purchase.php";

        JObject ProcessPurchase(Dictionary<string, string> fields)
        {
            string member, transaction, owner;
            fields.TryGetValue("member_Id", out member);
            fields.TryGetValue("transaction_id", out transaction);
            if (string.IsNullOrEmpty(transaction)) return Refused("The receipt has no transaction.");
            string file = Path.Combine(m_dir, "purchases.json");
            Dictionary<string, string> purchases = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
            purchases.TryGetValue(transaction, out owner);

            Account account = Accounts.ById(string.IsNullOrEmpty(member) ? owner : member);
            if (account == null) return Refused(string.IsNullOrEmpty(member) ? "No member has made this purchase." : "No such member.");
            if (!account.Paid) return Refused("The store has not confirmed this purchase.");
            if (owner != null && owner != account.Id) return Refused("This purchase belongs to another member.");
            if (string.IsNullOrEmpty(member))
                return new JObject { ["success"] = "TRUE", ["login"] = new JObject { ["email"] = account.Email, ["password"] = account.Password } };

            purchases[transaction] = account.Id;
            File.WriteAllText(file, JsonConvert.SerializeObject(purchases, Formatting.Indented));
            return new JObject
            {
                ["success"] = "TRUE",
                ["goto"] = "LOCATION_PARENT_HOME",
                ["setAppsFlyerCustomerID"] = account.Id,
                ["trackAppsFlyerEventWithParameters"] = "af_subscribe",
                ["logAdjustEvent"] = new JObject { ["token"] = "subscribe", ["customParameters"] = new JObject { ["transaction_id"] = transaction } }.ToString(Formatting.None)
            };
        }

        static JObject Refused(string reason) { return new JObject { ["success"] = "FALSE", ["error"] = reason }; }
    }
}

// Stand-in for Parse .NET/Unity SDK 1.x: ParseCloud and the server's cloud functions that the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Parse
{
    public static class ParseCloud
    {
        private static readonly Dictionary<string, Func<JObject, JToken>> functions = new Dictionary<string, Func<JObject, JToken>>
        {
            { "SyncProgress", CloudFunctions.SyncProgress },
            { "PurchaseItem", CloudFunctions.PurchaseItem }
        };

        /// <summary>
        /// Parameters and result go through JSON as on the wire: the result comes back as the SDK
        /// decodes it (Dictionary of string to object, numbers as long).
        /// </summary>
        public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
        {
            return ParseObject.Run(() =>
            {
                Func<JObject, JToken> function;
                if (name == null || !functions.TryGetValue(name, out function))
                {
                    throw new ParseException(ParseException.ErrorCode.ScriptFailed, "Invalid function: \"" + name + "\"");
                }
                JToken result;
                lock (ParseStore.Gate)
                {
                    result = function((ParseStore.Encode(parameters, false) as JObject) ?? new JObject());
                }
                return ParseStore.ConvertTo<T>(ParseStore.Decode(result));
            });
        }
    }

    /// <summary>
    /// The functions, working on the stored JSON as the server does.
    /// </summary>
    internal static class CloudFunctions
    {
        /// <summary>
        /// Merges the client's mission stars (best per mission) and coins into the child's profile.
        /// The client reports its coin total: what it gained since the total it was last given is
        /// added to the stored coins, so a purchase or a direct change of the stored coins stays.
        /// Answers coinsTotal and missionsCompleted (JSON of mission name to count text).
        /// </summary>
        internal static JToken SyncProgress(JObject parameters)
        {
            string childId = (string)parameters["childObjectId"];
            JObject children = ParseStore.LoadClass("ChildProfile");
            var child = (childId == null ? null : children[childId]) as JObject;
            if (child == null)
            {
                throw new ParseException(ParseException.ErrorCode.ScriptFailed, "ChildProfile not found: " + childId);
            }

            var missions = (child["missionsCompleted"] as JObject) ?? new JObject();
            string progress = (string)parameters["playerProgress"];
            JObject reported = string.IsNullOrEmpty(progress) ? new JObject() : JObject.Parse(progress);
            foreach (var pair in reported)
            {
                long stars = Number(pair.Value);
                if (missions[pair.Key] == null || Number(missions[pair.Key]) < stars)
                {
                    missions[pair.Key] = stars;
                }
            }

            long stored = Number(child["coins"]);
            long lastGiven = child["coinsSynced"] == null ? stored : Number(child["coinsSynced"]);
            long coins = stored + Math.Max(0, Number(parameters["coins"]) - Math.Max(lastGiven, stored));

            child["missionsCompleted"] = missions;
            child["coins"] = coins;
            child["coinsSynced"] = coins;
            child["updatedAt"] = ParseStore.Now();
            ParseStore.SaveClass("ChildProfile", children);

            var counts = new JObject();
            foreach (var pair in missions)
            {
                counts[pair.Key] = Number(pair.Value).ToString();
            }
            return new JObject
            {
                ["coinsTotal"] = coins,
                ["missionsCompleted"] = counts.ToString(Formatting.None)
            };
        }

        /// <summary>
        /// Buys a shop offer for a child: checks that the offer is for sale (isAvailable, as the shop
        /// shows it), that the child does not own the item and has the coins (the sale price when
        /// there is one), takes them and records an InventoryItem; answers its id. Refusals are the
        /// error object ShopController reads, {"errorCode": N, "messageKey": KEY} as the message of
        /// a ScriptFailed exception; each KEY is in src/Resources/Localization.txt.
        /// </summary>
        internal static JToken PurchaseItem(JObject parameters)
        {
            string childId = (string)parameters["childObjectId"];
            string offerId = (string)parameters["shopOfferId"];
            JObject children = ParseStore.LoadClass("ChildProfile");
            var child = (childId == null ? null : children[childId]) as JObject;
            if (child == null)
            {
                Refuse(1, "SH_PurchaseError");
            }
            JObject offer = ParseStore.Find("ShopOffer", offerId);
            var item = offer == null ? null : offer["item"] as JObject;
            if (item == null || (bool?)offer["isAvailable"] != true)
            {
                Refuse(2, "SH_OfferUnavailable");
            }
            string itemId = (string)item["objectId"];

            JObject inventory = ParseStore.LoadClass("InventoryItem");
            bool owned = inventory.Properties().Any(p => p.Value is JObject
                && (string)p.Value["owner"]?["objectId"] == childId
                && (string)p.Value["item"]?["objectId"] == itemId);
            if (owned)
            {
                Refuse(3, "SH_AlreadyOwned");
            }

            long cost = Number(offer["saleCost"]) > 0 ? Number(offer["saleCost"]) : Number(offer["cost"]);
            long coins = Number(child["coins"]);
            if (coins < cost)
            {
                Refuse(4, "SH_NotEnoughCoins");
            }

            string now = ParseStore.Now();
            child["coins"] = coins - cost;
            child["updatedAt"] = now;
            ParseStore.SaveClass("ChildProfile", children);

            string id;
            do
            {
                id = ParseStore.NewId();
            }
            while (inventory[id] != null);
            inventory[id] = new JObject
            {
                ["objectId"] = id,
                ["createdAt"] = now,
                ["updatedAt"] = now,
                ["owner"] = ParseStore.Pointer("ChildProfile", childId),
                ["item"] = ParseStore.Pointer((string)item["className"] ?? "Item", itemId)
            };
            ParseStore.SaveClass("InventoryItem", inventory);
            return new JValue(id);
        }

        private static void Refuse(int errorCode, string messageKey)
        {
            string error = new JObject { ["errorCode"] = errorCode, ["messageKey"] = messageKey }.ToString(Formatting.None);
            throw new ParseException(ParseException.ErrorCode.ScriptFailed, error);
        }

        private static long Number(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return 0;
            }
            return token.Type == JTokenType.String ? long.Parse((string)token) : (long)Math.Round((double)token);
        }
    }
}

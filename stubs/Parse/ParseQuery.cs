// Stand-in for Parse .NET/Unity SDK 1.x: ParseQuery<T>, run against the JSON store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Parse
{
    /// <summary>
    /// Immutable as the SDK's: each constraint returns a new query. Equality on an array field
    /// matches an element; pointers match by class and id. No limit means Parse's 100.
    /// </summary>
    public class ParseQuery<T> where T : ParseObject
    {
        private readonly string className;
        private List<KeyValuePair<string, Func<JToken, bool>>> filters = new List<KeyValuePair<string, Func<JToken, bool>>>();
        private List<KeyValuePair<string, bool>> orders = new List<KeyValuePair<string, bool>>();
        private List<string> includes = new List<string>();
        private int skip;
        private int limit = 100;

        public ParseQuery()
        {
            className = ParseObject.ClassNameOf(typeof(T));
        }

        private ParseQuery<T> With(Action<ParseQuery<T>> change)
        {
            var query = (ParseQuery<T>)MemberwiseClone();
            query.filters = new List<KeyValuePair<string, Func<JToken, bool>>>(filters);
            query.orders = new List<KeyValuePair<string, bool>>(orders);
            query.includes = new List<string>(includes);
            change(query);
            return query;
        }

        private ParseQuery<T> Where(string key, Func<JToken, bool> test)
        {
            return With(q => q.filters.Add(new KeyValuePair<string, Func<JToken, bool>>(key, test)));
        }

        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            JToken wanted = ParseStore.Encode(value, false);
            return Where(key, stored => Matches(stored, wanted));
        }

        public ParseQuery<T> OrderByDescending(string key)
        {
            return With(q => { q.orders.Clear(); q.orders.Add(new KeyValuePair<string, bool>(key, true)); });
        }

        public ParseQuery<T> Limit(int count)
        {
            return With(q => q.limit = count);
        }

        public ParseQuery<T> Include(string key)
        {
            return With(q => q.includes.Add(key));
        }

        public Task<IEnumerable<T>> FindAsync()
        {
            return ParseObject.Run<IEnumerable<T>>(() => Find(limit));
        }

        public Task<T> FirstAsync()
        {
            return ParseObject.Run(() =>
            {
                T first = Find(1).FirstOrDefault();
                if (first == null)
                {
                    throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "No results matched the query.");
                }
                return first;
            });
        }

        public Task<T> GetAsync(string objectId)
        {
            return WhereEqualTo("objectId", objectId).FirstAsync();
        }

        private List<T> Find(int count, bool skipFirst = true)
        {
            lock (ParseStore.Gate)
            {
                IEnumerable<KeyValuePair<string, JToken>> found = ParseStore.LoadClass(className)
                    .Properties()
                    .Select(p => new KeyValuePair<string, JToken>(p.Name, p.Value))
                    .Where(p => p.Value is JObject && filters.All(f => f.Value(Field(p, f.Key))));
                foreach (var order in orders)
                {
                    Func<KeyValuePair<string, JToken>, object> sortKey = p => SortKey(Field(p, order.Key));
                    found = order.Value ? found.OrderByDescending(sortKey, SortComparer.Instance) : found.OrderBy(sortKey, SortComparer.Instance);
                }
                if (skipFirst)
                {
                    found = found.Skip(skip);
                }
                var results = new List<T>();
                foreach (var pair in found.Take(count))
                {
                    var result = (T)ParseObject.Instantiate(className, typeof(T));
                    result.Load(pair.Key, (JObject)pair.Value);
                    foreach (string key in includes)
                    {
                        object pointer;
                        if (result.data.TryGetValue(key, out pointer) && pointer is ParseObject && !((ParseObject)pointer).hasData)
                        {
                            JObject entry = ParseStore.Find(((ParseObject)pointer).ClassName, ((ParseObject)pointer).ObjectId);
                            if (entry != null)
                            {
                                ((ParseObject)pointer).Load(((ParseObject)pointer).ObjectId, entry);
                            }
                        }
                    }
                    results.Add(result);
                }
                return results;
            }
        }

        private static JToken Field(KeyValuePair<string, JToken> stored, string key)
        {
            return key == "objectId" ? new JValue(stored.Key) : stored.Value[key];
        }

        private static bool Matches(JToken stored, JToken wanted)
        {
            if (stored is JArray && !(wanted is JArray))
            {
                return stored.Any(item => Matches(item, wanted));
            }
            object a = SortKey(stored), b = SortKey(wanted);
            if (a is JToken || b is JToken)
            {
                return JToken.DeepEquals(stored, wanted);
            }
            return Equals(a, b);
        }

        /// <summary>
        /// A scalar to compare by: numbers as double, dates as their ISO text, pointers as
        /// "class/id"; null for a missing value; other values stay JSON.
        /// </summary>
        private static object SortKey(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            switch (token.Type)
            {
                case JTokenType.Integer:
                case JTokenType.Float:
                    return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
                case JTokenType.String:
                case JTokenType.Boolean:
                    return ((JValue)token).Value;
                case JTokenType.Date:
                    return ParseStore.Iso(ParseStore.ToDate(token).Value);
            }
            string type = token.Type == JTokenType.Object ? (string)token["__type"] : null;
            if (type == "Date")
            {
                return ParseStore.Iso(ParseStore.ToDate(token).Value);
            }
            if (type == "Pointer")
            {
                return (string)token["className"] + "/" + (string)token["objectId"];
            }
            return token;
        }

        private class SortComparer : IComparer<object>
        {
            public static readonly SortComparer Instance = new SortComparer();

            public int Compare(object a, object b)
            {
                if (a == null || b == null)
                {
                    return (a == null ? 0 : 1) - (b == null ? 0 : 1);
                }
                if (a.GetType() != b.GetType() || !(a is IComparable))
                {
                    return string.CompareOrdinal(a.GetType().Name, b.GetType().Name);
                }
                return a is string ? string.CompareOrdinal((string)a, (string)b) : ((IComparable)a).CompareTo(b);
            }
        }
    }
}

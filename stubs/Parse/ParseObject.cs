// Stand-in for Parse .NET/Unity SDK 1.x: ParseObject, its subclass registry and its saving.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Parse
{
    [JsonConverter(typeof(ParseObjectConverter))]
    public class ParseObject
    {
        private static readonly Dictionary<string, Type> subclasses = new Dictionary<string, Type>();
        private static readonly Dictionary<string, string> fieldNames = new Dictionary<string, string>();
        private static readonly HashSet<string> reservedKeys = new HashSet<string> { "objectId", "createdAt", "updatedAt", "ACL", "password", "sessionToken", "className" };

        internal readonly Dictionary<string, object> data = new Dictionary<string, object>();
        internal readonly HashSet<string> dirty = new HashSet<string>();
        internal bool hasData = true;

        public ParseObject()
        {
            ClassName = ClassNameOf(GetType());
        }

        public ParseObject(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; internal set; }

        public string ObjectId { get; set; }

        public DateTime? CreatedAt { get; internal set; }

        public DateTime? UpdatedAt { get; internal set; }

        private ParseACL acl;
        public ParseACL ACL
        {
            get { return acl; }
            set
            {
                acl = value;
                dirty.Add("ACL");
            }
        }

        public object this[string key]
        {
            // A missing key gives a KeyNotFoundException here, and hasData is not checked. The SDK
            // first throws an InvalidOperationException when the object's data has not been
            // fetched.
            get { return data[key]; }
            set { Set(key, value); }
        }

        // - the subclass registry ------------------------------------

        public static void RegisterSubclass<T>() where T : ParseObject, new()
        {
            subclasses[ClassNameOf(typeof(T))] = typeof(T);
        }

        internal static string ClassNameOf(Type type)
        {
            for (Type t = type; t != null && t != typeof(ParseObject); t = t.BaseType)
            {
                var attribute = t.GetCustomAttribute<ParseClassNameAttribute>(false);
                if (attribute != null)
                {
                    return attribute.ClassName;
                }
            }
            if (typeof(ParseUser).IsAssignableFrom(type))
            {
                return "_User";
            }
            return type == typeof(ParseObject) ? null : type.Name;
        }

        /// <summary>
        /// A new empty object of a stored class: the type the caller asks for, else the registered
        /// subclass, else ParseUser or ParseObject.
        /// </summary>
        internal static ParseObject Instantiate(string className, Type wanted)
        {
            Type type;
            if (wanted != null && typeof(ParseObject).IsAssignableFrom(wanted) && wanted != typeof(ParseObject) && !wanted.IsAbstract)
            {
                type = wanted;
            }
            else if (!subclasses.TryGetValue(className, out type))
            {
                type = className == "_User" ? typeof(ParseUser) : null;
            }
            ParseObject result = type == null ? new ParseObject(className) : (ParseObject)Activator.CreateInstance(type);
            result.ClassName = className;
            result.dirty.Clear();
            return result;
        }

        internal static ParseUser InstantiateUser()
        {
            return (ParseUser)Instantiate("_User", null);
        }

        internal ParseObject Retype(Type type)
        {
            if (type.IsInstanceOfType(this))
            {
                return this;
            }
            ParseObject copy = Instantiate(ClassName, type);
            copy.ObjectId = ObjectId;
            copy.CreatedAt = CreatedAt;
            copy.UpdatedAt = UpdatedAt;
            copy.acl = acl;
            copy.hasData = hasData;
            foreach (var pair in data)
            {
                copy.data[pair.Key] = pair.Value;
            }
            copy.dirty.UnionWith(dirty);
            return copy;
        }

        private string FieldName(string propertyName)
        {
            string cacheKey = GetType().FullName + "." + propertyName;
            string fieldName;
            if (!fieldNames.TryGetValue(cacheKey, out fieldName))
            {
                fieldName = propertyName;
                for (Type t = GetType(); t != null; t = t.BaseType)
                {
                    PropertyInfo property = t.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (property != null)
                    {
                        var attribute = property.GetCustomAttribute<ParseFieldNameAttribute>();
                        fieldName = attribute != null ? attribute.FieldName : propertyName;
                        break;
                    }
                }
                fieldNames[cacheKey] = fieldName;
            }
            return fieldName;
        }

        // - fields ---------------------------------------------------

        protected T GetProperty<T>([CallerMemberName] string propertyName = null)
        {
            return GetProperty<T>(default(T), propertyName);
        }

        protected T GetProperty<T>(T defaultValue, [CallerMemberName] string propertyName = null)
        {
            T result;
            return TryGetValue<T>(FieldName(propertyName), out result) ? result : defaultValue;
        }

        protected void SetProperty<T>(T value, [CallerMemberName] string propertyName = null)
        {
            Set(FieldName(propertyName), value);
        }

        public bool TryGetValue<T>(string key, out T result)
        {
            object raw;
            if (!data.TryGetValue(key, out raw))
            {
                result = default(T);
                return false;
            }
            result = ParseStore.ConvertTo<T>(raw);
            if (raw is ParseObject && !ReferenceEquals(raw, result))
            {
                data[key] = result;
            }
            return true;
        }

        public void Remove(string key)
        {
            data.Remove(key);
            dirty.Add(key);
        }

        public void AddToList(string key, object value)
        {
            var list = new List<object>();
            object old;
            if (data.TryGetValue(key, out old) && old is IEnumerable && !(old is string))
            {
                foreach (object item in (IEnumerable)old)
                {
                    list.Add(item);
                }
            }
            // The list is stored as a plain set of the key, so saving writes it whole. The SDK
            // records an Add operation, which the server appends to the array it has stored.
            list.Add(value);
            Set(key, list);
        }

        internal void Set(string key, object value)
        {
            // Any value is accepted here, whereas the SDK throws an ArgumentException for a value
            // of a type it cannot encode. This covers the indexer and SetProperty too, since both
            // come through here.
            data[key] = value;
            dirty.Add(key);
        }

        // - the server ------------------------------------------------

        /// <summary>
        /// Takes the stored form of this object (objectId, dates, ACL, fields) as its data.
        /// </summary>
        internal void Load(string objectId, JObject entry)
        {
            ObjectId = objectId;
            CreatedAt = ParseStore.ToDate(entry["createdAt"]);
            UpdatedAt = ParseStore.ToDate(entry["updatedAt"]);
            var aclJson = entry["ACL"] as JObject;
            acl = aclJson == null ? null : ParseACL.FromJson(aclJson);
            data.Clear();
            foreach (var pair in entry)
            {
                if (!reservedKeys.Contains(pair.Key))
                {
                    data[pair.Key] = ParseStore.Decode(pair.Value);
                }
            }
            hasData = true;
            dirty.Clear();
        }

        internal JObject ToJson()
        {
            var json = new JObject();
            if (ObjectId != null) json["objectId"] = ObjectId;
            if (CreatedAt != null) json["createdAt"] = ParseStore.Iso(CreatedAt.Value);
            if (UpdatedAt != null) json["updatedAt"] = ParseStore.Iso(UpdatedAt.Value);
            if (acl != null) json["ACL"] = acl.ToJson();
            foreach (var pair in data)
            {
                json[pair.Key] = ParseStore.Encode(pair.Value, false);
            }
            return json;
        }

        /// <summary>
        /// A new object is written whole; a stored one only with the keys changed since it was
        /// loaded, so what others (or the server's keeper) changed in the meantime stays.
        /// </summary>
        internal void Save()
        {
            lock (ParseStore.Gate)
            {
                bool isNew = ObjectId == null;
                var changes = new Dictionary<string, JToken>();
                foreach (string key in isNew ? new List<string>(data.Keys) : new List<string>(dirty))
                {
                    object value;
                    if (key != "ACL")
                    {
                        changes[key] = data.TryGetValue(key, out value) ? ParseStore.Encode(value, true) : null;
                    }
                }

                JObject objects = ParseStore.LoadClass(ClassName);
                JObject entry;
                string now = ParseStore.Now();
                if (isNew)
                {
                    string id;
                    do
                    {
                        id = ParseStore.NewId();
                    }
                    while (objects[id] != null);
                    entry = new JObject { ["objectId"] = id, ["createdAt"] = now, ["updatedAt"] = now };
                }
                else
                {
                    entry = objects[ObjectId] as JObject;
                    if (entry == null)
                    {
                        throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "object not found for update");
                    }
                }
                BeforeSave(entry, objects, changes);

                foreach (var change in changes)
                {
                    if (change.Value == null)
                    {
                        entry.Remove(change.Key);
                    }
                    else
                    {
                        entry[change.Key] = change.Value;
                    }
                }
                if (acl != null && (isNew || dirty.Contains("ACL")))
                {
                    entry["ACL"] = acl.ToJson();
                }
                entry["updatedAt"] = now;
                ObjectId = (string)entry["objectId"];
                objects[ObjectId] = entry;
                ParseStore.SaveClass(ClassName, objects);

                CreatedAt = ParseStore.ToDate(entry["createdAt"]);
                UpdatedAt = ParseStore.ToDate(entry["updatedAt"]);
                dirty.Clear();
                AfterSave();
            }
        }

        internal virtual void BeforeSave(JObject entry, JObject objects, Dictionary<string, JToken> changes)
        {
        }

        internal virtual void AfterSave()
        {
        }

        /// <summary>
        /// The server does the work at once, so the store is as it would be, and the task completes
        /// at the start of the next frame, as an answer over the network would. While the host is
        /// offline the server is not reached: the task fails as the SDK's does.
        /// </summary>
        internal static Task Run(Action action)
        {
            return Run<object>(() =>
            {
                action();
                return null;
            });
        }

        internal static Task<T> Run<T>(Func<T> function)
        {
            var answer = new TaskCompletionSource<T>();
            try
            {
                if (InternetReachabilityVerifier.sOffline)
                {
                    throw new ParseException(ParseException.ErrorCode.ConnectionFailed, "The connection to the Parse servers failed.");
                }
                T result = function();
                UnityEngine.Engine.AtNextFrame(() => answer.SetResult(result));
            }
            catch (ParseException e)
            {
                // Only a ParseException becomes a failed task. Any other exception from function
                // leaves this call directly instead of faulting the returned task as an SDK task
                // would.
                UnityEngine.Engine.AtNextFrame(() => answer.SetException(e));
            }
            return answer.Task;
        }

        public Task SaveAsync()
        {
            return Run(Save);
        }

        public static Task SaveAllAsync<T>(IEnumerable<T> objects) where T : ParseObject
        {
            return Run(() =>
            {
                foreach (T item in objects)
                {
                    item.Save();
                }
            });
        }

        public Task DeleteAsync()
        {
            return Run(() =>
            {
                if (ObjectId == null)
                {
                    return;
                }
                lock (ParseStore.Gate)
                {
                    JObject objects = ParseStore.LoadClass(ClassName);
                    if (!objects.Remove(ObjectId))
                    {
                        throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found.");
                    }
                    ParseStore.SaveClass(ClassName, objects);
                }
            });
        }
    }
}

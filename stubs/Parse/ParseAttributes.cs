// Stand-in for Parse .NET/Unity SDK 1.x: the subclass attributes and ParseACL.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Parse
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ParseClassNameAttribute : Attribute
    {
        public ParseClassNameAttribute(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ParseFieldNameAttribute : Attribute
    {
        public ParseFieldNameAttribute(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; private set; }
    }

    /// <summary>
    /// Read and write access by user id, "*" standing for the public. Stored with the object; not
    /// enforced by this stand-in.
    /// </summary>
    public class ParseACL
    {
        private readonly Dictionary<string, bool[]> access = new Dictionary<string, bool[]>();

        public ParseACL()
        {
        }

        public ParseACL(ParseUser owner)
        {
            // An owner without an ObjectId adds no entry here, whereas the SDK throws an
            // ArgumentException for an unsaved user.
            if (owner != null && owner.ObjectId != null)
            {
                access[owner.ObjectId] = new bool[] { true, true };
            }
        }

        public bool PublicReadAccess
        {
            get { return Get("*", 0); }
            set { Set("*", 0, value); }
        }

        public bool PublicWriteAccess
        {
            get { return Get("*", 1); }
            set { Set("*", 1, value); }
        }

        private bool Get(string id, int index)
        {
            bool[] rights;
            return access.TryGetValue(id, out rights) && rights[index];
        }

        private void Set(string id, int index, bool value)
        {
            bool[] rights;
            if (!access.TryGetValue(id, out rights))
            {
                rights = new bool[2];
                access[id] = rights;
            }
            rights[index] = value;
        }

        internal JObject ToJson()
        {
            var json = new JObject();
            foreach (var pair in access)
            {
                var rights = new JObject();
                if (pair.Value[0]) rights["read"] = true;
                if (pair.Value[1]) rights["write"] = true;
                if (rights.Count > 0) json[pair.Key] = rights;
            }
            return json;
        }

        internal static ParseACL FromJson(JObject json)
        {
            var acl = new ParseACL();
            foreach (var pair in json)
            {
                acl.Set(pair.Key, 0, pair.Value.Value<bool?>("read") == true);
                acl.Set(pair.Key, 1, pair.Value.Value<bool?>("write") == true);
            }
            return acl;
        }
    }
}

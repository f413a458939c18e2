// Stand-in for Segment Analytics.NET: each event is printed as one "[analytics]" line on stdout.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Segment.Model;

namespace Segment
{
    public static class Analytics
    {
        private static readonly Client client = new Client();

        public static string WriteKey { get; private set; }

        public static void Initialize(string writeKey)
        {
            WriteKey = writeKey;
        }

        public static Client Client
        {
            get { return client; }
        }
    }

    /// <summary>
    /// Prints "[analytics] EVENT {properties as JSON}": the event name for Track, "Screen:NAME"
    /// for Screen, "Identify" with the traits.
    /// </summary>
    public class Client
    {
        public void Track(string userId, string eventName, IDictionary<string, object> properties, Options options)
        {
            Print(eventName, properties);
        }

        public void Screen(string userId, string name, IDictionary<string, object> properties, Options options)
        {
            Print("Screen:" + name, properties);
        }

        public void Identify(string userId, IDictionary<string, object> traits, Options options)
        {
            Print("Identify", traits);
        }

        private static void Print(string eventName, IDictionary<string, object> properties)
        {
            string json;
            try
            {
                json = JsonConvert.SerializeObject(properties ?? new Dictionary<string, object>(), Formatting.None);
            }
            catch (JsonException e)
            {
                json = "{\"error\":" + JsonConvert.ToString(e.Message) + "}";
            }
            Console.WriteLine("[analytics] " + eventName + " " + json);
        }
    }

    public class Logger
    {
        public enum Level
        {
            DEBUG,
            INFO,
            WARN,
            ERROR
        }
    }
}

namespace Segment.Model
{
    /// <summary>
    /// Add sets the key (a repeated key takes the new value) and returns the Dict for chaining.
    /// </summary>
    public class Dict : Dictionary<string, object>
    {
        public new Dict Add(string key, object val)
        {
            this[key] = val;
            return this;
        }
    }

    public class Properties : Dict
    {
    }

    public class Traits : Dict
    {
    }

    public class Context : Dict
    {
    }

    public class Options
    {
        public Context Context { get; private set; }

        public Options SetContext(Context context)
        {
            Context = context;
            return this;
        }
    }
}

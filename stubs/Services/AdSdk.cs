// Stand-in for the analytics SDK (Acme.Ad.AdSdk): events go to Debug.Log and to the Events list.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Acme.Ad
{
    public class AdSdk
    {
        // Each sent event as "name" or "name {json}", oldest first, for tests to read.
        public readonly List<string> Events = new List<string>();

        public void Event(string name)
        {
            Add(name);
        }

        public void Event(string name, Dictionary<string, string> values)
        {
            Event(name, FromDictionaryToJson(values));
        }

        public void Event(string name, string json)
        {
            Add(name + " " + json);
        }

        public string FromDictionaryToJson(Dictionary<string, string> values)
        {
            var json = new StringBuilder("{");
            foreach (var pair in values)
            {
                if (json.Length > 1)
                {
                    json.Append(',');
                }
                json.Append(Quote(pair.Key)).Append(':').Append(Quote(pair.Value));
            }
            return json.Append('}').ToString();
        }

        private void Add(string line)
        {
            Events.Add(line);
            Debug.Log("[AdSdk] " + line);
        }

        private static string Quote(string text)
        {
            var quoted = new StringBuilder("\"");
            foreach (var c in text ?? "")
            {
                switch (c)
                {
                    case '"': quoted.Append("\\\""); break;
                    case '\\': quoted.Append("\\\\"); break;
                    case '\n': quoted.Append("\\n"); break;
                    case '\r': quoted.Append("\\r"); break;
                    case '\t': quoted.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            quoted.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            quoted.Append(c);
                        }
                        break;
                }
            }
            return quoted.Append('"').ToString();
        }
    }
}

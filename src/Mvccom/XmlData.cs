using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Mvccom
{
    /// <summary>Named values of a request to another system, sorted by name, sent as JSON.</summary>
    public class XmlData
    {
        readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public void SetValue(string key, string value)
        {
            values[key] = value ?? "";
        }

        public void SetValue(string key, int value)
        {
            values[key] = value;
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(values);
        }
    }
}

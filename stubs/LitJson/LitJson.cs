// Stand-in for LitJson (not LitJson's code): JsonData, JsonMapper, JsonReader and JsonType, with the members
// the scripts call, parsing and writing through Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public enum JsonType { None, Object, Array, String, Int, Long, Double, Boolean }

    public class JsonReader
    {
        internal readonly string json;

        public JsonReader(string json) { this.json = json; }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json) { return ToObject(new JsonReader(json)); }

        public static JsonData ToObject(JsonReader reader)
        {
            JsonTextReader r = new JsonTextReader(new System.IO.StringReader(reader.json)) { DateParseHandling = DateParseHandling.None };
            return JsonData.From(JToken.ReadFrom(r));
        }
    }

    public class JsonData : IDictionary, IList, IEquatable<JsonData>
    {
        JsonType type;
        object value;
        List<KeyValuePair<string, JsonData>> obj;
        List<JsonData> array;

        public JsonData() { }

        public JsonData(string s) { type = JsonType.String; value = s; }

        public JsonData(object o)
        {
            // Any value is converted through JToken.FromObject here, so other number types, lists
            // and plain objects all wrap, while LitJson's JsonData(object) takes only bool,
            // double, int, long and string and throws ArgumentException for anything else.
            JsonData d = o as JsonData ?? From(o == null ? JValue.CreateNull() : JToken.FromObject(o));
            type = d.type;
            value = d.value;
            obj = d.obj;
            array = d.array;
        }

        public static implicit operator JsonData(string s) { return new JsonData(s); }

        internal static JsonData From(JToken t)
        {
            JsonData d = new JsonData();
            switch (t.Type)
            {
                case JTokenType.Object:
                    d.SetJsonType(JsonType.Object);
                    foreach (JProperty p in ((JObject)t).Properties()) d[p.Name] = From(p.Value);
                    break;
                case JTokenType.Array:
                    d.SetJsonType(JsonType.Array);
                    foreach (JToken e in (JArray)t) d.Add(From(e));
                    break;
                case JTokenType.Integer:
                    long l = t.Value<long>();
                    if (l >= int.MinValue && l <= int.MaxValue) { d.type = JsonType.Int; d.value = (int)l; }
                    else { d.type = JsonType.Long; d.value = l; }
                    break;
                case JTokenType.Float: d.type = JsonType.Double; d.value = t.Value<double>(); break;
                case JTokenType.Boolean: d.type = JsonType.Boolean; d.value = t.Value<bool>(); break;
                case JTokenType.Null: case JTokenType.Undefined: return null;
                default: d.type = JsonType.String; d.value = t.Value<string>(); break;
            }
            return d;
        }

        public bool IsObject { get { return type == JsonType.Object; } }

        public void SetJsonType(JsonType t)
        {
            if (type == t) return;
            type = t;
            obj = t == JsonType.Object ? new List<KeyValuePair<string, JsonData>>() : null;
            array = t == JsonType.Array ? new List<JsonData>() : null;
            value = null;
        }

        /// <summary>
        /// Using a JsonData of another type by key silently turns it into an empty object (and Arr
        /// into an empty array), dropping its value; LitJson converts only an uninitialized
        /// JsonData and throws InvalidOperationException for one that already holds another type.
        /// </summary>
        List<KeyValuePair<string, JsonData>> Obj { get { if (type != JsonType.Object) SetJsonType(JsonType.Object); return obj; } }
        List<JsonData> Arr { get { if (type != JsonType.Array) SetJsonType(JsonType.Array); return array; } }

        /// <summary>
        /// A JsonData that is neither object nor array counts 0 here, where LitJson throws
        /// InvalidOperationException.
        /// </summary>
        public int Count { get { return type == JsonType.Object ? obj.Count : type == JsonType.Array ? array.Count : 0; } }

        public ICollection Keys { get { return Obj.Select(p => p.Key).ToList(); } }

        public JsonData this[string key]
        {
            get
            {
                foreach (KeyValuePair<string, JsonData> p in Obj) if (p.Key == key) return p.Value;
                throw new KeyNotFoundException("The given key '" + key + "' was not present in the dictionary.");
            }
            set
            {
                int i = Obj.FindIndex(p => p.Key == key);
                KeyValuePair<string, JsonData> kv = new KeyValuePair<string, JsonData>(key, value);
                if (i >= 0) obj[i] = kv; else obj.Add(kv);
            }
        }

        public JsonData this[int index] { get { return type == JsonType.Object ? obj[index].Value : Arr[index]; } set { Arr[index] = value; } }

        public bool Contains(object key) { return Obj.Any(p => p.Key == (string)key); }

        public int Add(object value) { Arr.Add(value as JsonData ?? new JsonData(value)); return array.Count - 1; }

        public void Clear() { if (obj != null) obj.Clear(); if (array != null) array.Clear(); }

        public bool Equals(JsonData x)
        {
            if (x == null || x.type != type) return false;
            if (type == JsonType.Object || type == JsonType.Array) return ReferenceEquals(this, x);
            return Equals(value, x.value);
        }

        public override bool Equals(object o) { return o is JsonData && Equals((JsonData)o); }

        public override int GetHashCode() { return value == null ? base.GetHashCode() : value.GetHashCode(); }

        public override string ToString()
        {
            switch (type)
            {
                case JsonType.Object: return "JsonData object";
                case JsonType.Array: return "JsonData array";
                // A double prints with the invariant culture here, while LitJson's ToString uses
                // the current culture.
                case JsonType.Double: return ((double)value).ToString(CultureInfo.InvariantCulture);
                case JsonType.None: return "Uninitialized JsonData";
                default: return value == null ? string.Empty : value.ToString();
            }
        }

        public string ToJson() { return ToToken().ToString(Formatting.None); }

        JToken ToToken()
        {
            switch (type)
            {
                case JsonType.Object: return new JObject(obj.Select(p => new JProperty(p.Key, p.Value == null ? JValue.CreateNull() : p.Value.ToToken())));
                case JsonType.Array: return new JArray(array.Select(e => e == null ? JValue.CreateNull() : e.ToToken()));
                case JsonType.None: return JValue.CreateNull();
                default: return new JValue(value);
            }
        }

        // IDictionary, as LitJson's JsonData holds it: values are turned into JsonData
        object IDictionary.this[object key] { get { return this[(string)key]; } set { this[(string)key] = value as JsonData ?? new JsonData(value); } }
        void IDictionary.Add(object key, object v) { this[(string)key] = v as JsonData ?? new JsonData(v); }
        void IDictionary.Remove(object key) { Obj.RemoveAll(p => p.Key == (string)key); }
        ICollection IDictionary.Values { get { return Obj.Select(p => p.Value).ToList(); } }
        bool IDictionary.IsFixedSize { get { return false; } }
        bool IDictionary.IsReadOnly { get { return false; } }
        IDictionaryEnumerator IDictionary.GetEnumerator() { return Obj.ToDictionary(p => p.Key, p => (object)p.Value).GetEnumerator(); }

        // IList
        object IList.this[int index] { get { return this[index]; } set { this[index] = value as JsonData ?? new JsonData(value); } }
        bool IList.Contains(object v) { return Arr.Contains(v as JsonData); }
        int IList.IndexOf(object v) { return Arr.IndexOf(v as JsonData); }
        void IList.Insert(int index, object v) { Arr.Insert(index, v as JsonData ?? new JsonData(v)); }
        void IList.Remove(object v) { Arr.Remove(v as JsonData); }
        void IList.RemoveAt(int index) { Arr.RemoveAt(index); }
        bool IList.IsFixedSize { get { return false; } }
        bool IList.IsReadOnly { get { return false; } }

        // ICollection
        void ICollection.CopyTo(Array a, int index) { ((ICollection)(type == JsonType.Object ? (ICollection)obj : Arr)).CopyTo(a, index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        IEnumerator IEnumerable.GetEnumerator() { return type == JsonType.Object ? (IEnumerator)obj.GetEnumerator() : Arr.GetEnumerator(); }
    }
}

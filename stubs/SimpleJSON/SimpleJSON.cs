// Stand-in for the SimpleJSON library: a tree of JSON nodes with lazy creation (reading a missing key
// or index gives a placeholder that becomes a real object, array or value when written to). Parsing
// (an empty text gives null) and writing hand on to System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        public virtual JSONNode this[string key] { get => null; set { } }
        public virtual JSONNode this[int index] { get => null; set { } }
        public virtual int Count => 0;
        public virtual string Value { get => ""; set { } }
        public virtual int AsInt
        {
            get => int.TryParse(Value, out int v) ? v : 0;
            set => Value = value.ToString();
        }

        internal abstract void Write(Utf8JsonWriter writer);
        public override string ToString()
        {
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(writer);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>The tree of a JSON text; an empty text gives null.</summary>
        public static JSONNode Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            using JsonDocument doc = JsonDocument.Parse(json);
            return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = From(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray()) array.Add(From(item));
                    return array;
                case JsonValueKind.String: return new JSONData(e.GetString());
                default: return new JSONData(e.GetRawText()) { raw = true };
            }
        }

        public static implicit operator JSONNode(string s) => new JSONData(s);
        public static explicit operator string(JSONNode d) => d?.Value;
        public static bool operator ==(JSONNode a, object b) =>
            b == null ? a is null || a is JSONLazyCreator : a is object && a.Equals(b);
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => ReferenceEquals(this, obj);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class JSONData : JSONNode
    {
        string value;
        internal bool raw;
        public JSONData(string value) { this.value = value; }
        public override string Value { get => value; set { this.value = value; raw = false; } }
        public override int AsInt { get => base.AsInt; set { this.value = value.ToString(); raw = true; } }
        /// <summary>
        /// Numbers, booleans and nulls keep their raw text and are written unquoted here. The
        /// SimpleJSON with JSONClass and JSONData instead writes every value as a quoted string.
        /// </summary>
        internal override void Write(Utf8JsonWriter w) { if (raw) w.WriteRawValue(value); else w.WriteStringValue(value); }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();
        public void Add(JSONNode item) => items.Add(item);
        public override int Count => items.Count;
        public override JSONNode this[int index]
        {
            get => index >= 0 && index < items.Count ? items[index] : new JSONLazyCreator(this, index);
            set { if (index >= 0 && index < items.Count) items[index] = value; else items.Add(value); }
        }
        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStartArray();
            foreach (JSONNode n in items) n.Write(w);
            w.WriteEndArray();
        }
    }

    public class JSONClass : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();
        public void Add(string key, JSONNode item) => this[key] = item;
        public override int Count => members.Count;
        public override JSONNode this[string key]
        {
            get { int i = members.FindIndex(m => m.Key == key); return i >= 0 ? members[i].Value : new JSONLazyCreator(this, key); }
            set
            {
                int i = members.FindIndex(m => m.Key == key);
                if (i >= 0) members[i] = new KeyValuePair<string, JSONNode>(key, value);
                else members.Add(new KeyValuePair<string, JSONNode>(key, value));
            }
        }
        /// <summary>
        /// Only the getter is overridden, so writing by index goes to the empty base setter and is
        /// dropped. SimpleJSON's JSONClass replaces the member at that index instead.
        /// </summary>
        public override JSONNode this[int index] { get => index >= 0 && index < members.Count ? members[index].Value : null; }
        internal override void Write(Utf8JsonWriter w)
        {
            w.WriteStartObject();
            foreach (var m in members) { w.WritePropertyName(m.Key); m.Value.Write(w); }
            w.WriteEndObject();
        }
    }

    /// <summary>A missing key or index: it equals null until something is written through it.</summary>
    class JSONLazyCreator : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;
        readonly int index;
        public JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }
        public JSONLazyCreator(JSONNode parent, int index) { this.parent = parent; this.index = index; }

        void Become(JSONNode node) { if (key != null) parent[key] = node; else parent[index] = node; }

        public override JSONNode this[string k]
        {
            get => new JSONLazyCreator(this, k);
            set { var obj = new JSONClass(); Become(obj); obj[k] = value; }
        }
        public override JSONNode this[int i]
        {
            get => new JSONLazyCreator(this, i);
            set { var array = new JSONArray(); Become(array); array[i] = value; }
        }
        public override string Value { get => ""; set => Become(new JSONData(value)); }
        public override int AsInt { get => 0; set => Become(new JSONData(value.ToString()) { raw = true }); }
        internal override void Write(Utf8JsonWriter w) => w.WriteNullValue();
    }
}

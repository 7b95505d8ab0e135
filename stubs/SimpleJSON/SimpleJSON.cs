// Stand-in for SimpleJSON: a JSON node tree (objects, arrays, values; a missing key reads as a node that creates itself on assignment), parsed with System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        public virtual JSONNode this[string key] { get => null; set { } }
        public virtual JSONNode this[int index] { get => null; set { } }
        public virtual string Value { get => ""; set { } }
        public virtual int Count => 0;
        public virtual void Add(string key, JSONNode item) { }
        public void Add(JSONNode item) => Add(null, item);

        public virtual int AsInt
        {
            get => int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
            set => Value = value.ToString(CultureInfo.InvariantCulture);
        }
        public virtual JSONClass AsObject => this as JSONClass;

        public static implicit operator JSONNode(string s) => new JSONData(s);
        public static implicit operator string(JSONNode n) => n == null || n is JSONLazyCreator ? null : n.Value;

        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
        internal virtual void Write(StringBuilder sb) { }

        public static JSONNode Parse(string json)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (var doc = JsonDocument.Parse(json, options)) return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JSONClass();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = From(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JSONArray();
                    foreach (var item in e.EnumerateArray()) a.Add(From(item));
                    return a;
                case JsonValueKind.String: return new JSONData(e.GetString());
                default: return new JSONData(e.GetRawText(), literal: true); // number, true, false, null
            }
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }

    // An object: keys in insertion order.
    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get => dict.TryGetValue(key, out var n) ? n : new JSONLazyCreator(this, key);
            set => dict[key] = value ?? new JSONData(null, literal: true);
        }
        public override JSONNode this[int index]
        {
            get => index >= 0 && index < dict.Count ? dict.ElementAt(index).Value : null;
            set { if (index >= 0 && index < dict.Count) dict[dict.ElementAt(index).Key] = value; }
        }
        public override int Count => dict.Count;
        public override void Add(string key, JSONNode item)
        {
            if (key == null) key = System.Guid.NewGuid().ToString();
            dict[key] = item;
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() => dict.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (var kv in dict)
            {
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, kv.Key);
                sb.Append(':');
                kv.Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        readonly List<JSONNode> list = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get => index >= 0 && index < list.Count ? list[index] : new JSONLazyCreator(this, null);
            set { if (index >= 0 && index < list.Count) list[index] = value; else list.Add(value); }
        }
        public override int Count => list.Count;
        public override void Add(string key, JSONNode item) => list.Add(item);

        public IEnumerator<JSONNode> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); list[i].Write(sb); }
            sb.Append(']');
        }
    }

    // A value: a string, or a literal written as is (number, true, false, null).
    public class JSONData : JSONNode
    {
        string value;
        bool literal;

        public JSONData(string value) { this.value = value; }
        internal JSONData(string value, bool literal) { this.value = value; this.literal = literal; }

        public override string Value { get => value ?? "null"; set { this.value = value; literal = false; } }
        public override int AsInt { set { this.value = value.ToString(CultureInfo.InvariantCulture); literal = true; } }

        internal override void Write(StringBuilder sb)
        {
            if (value == null) sb.Append("null");
            else if (literal) sb.Append(value);
            else WriteString(sb, value);
        }
    }

    // What a missing key or index reads as: empty, and it puts itself into its parent when something is assigned to it.
    internal class JSONLazyCreator : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;

        public JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }

        T Set<T>(T node) where T : JSONNode
        {
            if (key == null) parent.Add(node); else parent[key] = node;
            return node;
        }

        public override JSONNode this[string k]
        {
            get => new JSONLazyCreator(this, k);
            set => Set(new JSONClass())[k] = value;
        }
        public override JSONNode this[int index]
        {
            get => new JSONLazyCreator(this, null);
            set => Set(new JSONArray()).Add(value);
        }
        public override string Value { get => ""; set => Set(new JSONData(value)); }
        public override int AsInt { get => 0; set => Set(new JSONData(null)).AsInt = value; }
        public override JSONClass AsObject => Set(new JSONClass());
        public override void Add(string k, JSONNode item)
        {
            if (k == null) Set(new JSONArray()).Add(item); else Set(new JSONClass()).Add(k, item);
        }
    }
}

// Stand-in for the JSONObject community script: a JSON tree node; parsing is done by Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type;
    public string str;
    public long i;
    public double n;
    public bool b;
    public List<JSONObject> list;   // children of an OBJECT or ARRAY
    public List<string> keys;       // names of an OBJECT's children, in list order

    public JSONObject(string json) : this(string.IsNullOrWhiteSpace(json) ? JValue.CreateNull() : JToken.Parse(json)) { }

    JSONObject(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.String: type = Type.STRING; str = (string)token; break;
            case JTokenType.Integer:
            case JTokenType.Float: type = Type.NUMBER; n = (double)token; i = token.Type == JTokenType.Integer ? (long)token : (long)n; break;
            case JTokenType.Boolean: type = Type.BOOL; b = (bool)token; break;
            case JTokenType.Object:
                type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>();
                foreach (var p in ((JObject)token).Properties()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
                break;
            case JTokenType.Array:
                type = Type.ARRAY; list = new List<JSONObject>();
                foreach (var e in token) list.Add(new JSONObject(e));
                break;
            default: type = Type.NULL; break;
        }
    }

    public bool IsNumber => type == Type.NUMBER;
    public bool IsBool => type == Type.BOOL;
    public bool IsString => type == Type.STRING;
    public bool IsNull => type == Type.NULL;
    /// <summary>
    /// A node with no children gives a Count of 0 in this stub, where the JSONObject script gives
    /// -1.
    /// </summary>
    public int Count => list?.Count ?? 0;

    /// <summary>
    /// An index past the end throws in this stub, where the JSONObject script returns null.
    /// </summary>
    public JSONObject this[int index] => list[index];
    public JSONObject this[string key] { get { int k = keys?.IndexOf(key) ?? -1; return k < 0 ? null : list[k]; } }
}

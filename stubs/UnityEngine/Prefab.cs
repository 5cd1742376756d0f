// Stand-in only, the host side of Resources.Load and Instantiate: a prefab is a JSON file
// {"name", "active", "components": {"TypeName": {member: value}}, "children": [...]}. A member
// whose type is a GameObject or a component (or a list of them) names an object in the same prefab;
// an asset (clip, sprite) is named; an event names "Type.Method", called when it fires on the
// nearest such component in the object's parents, else in the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    internal class Prefab
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        JsonElement root;

        internal static Object Load(string name, string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return new GameObject(name, false) { asset = new Prefab { root = doc.RootElement.Clone() } };
        }

        /// <summary>
        /// Unlike Unity's Instantiate, which copies any object including scene objects, only a
        /// GameObject returned by Load can be cloned here, because the clone is rebuilt from that
        /// object's JSON. Each clone is also logged as made.
        /// </summary>
        internal static GameObject Instantiate(GameObject original)
        {
            Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
            List<KeyValuePair<Component, JsonElement>> members = new List<KeyValuePair<Component, JsonElement>>();
            return Host.Build(() =>
            {
                GameObject clone = Make(original.asset.root, original.name + "(Clone)", null, named, members);
                foreach (KeyValuePair<Component, JsonElement> m in members)
                    foreach (JsonProperty p in m.Value.EnumerateObject())
                        Set(m.Key, p.Name, p.Value, named);
                Host.Print("Made: " + clone.name);
                return clone;
            });
        }

        static GameObject Make(JsonElement node, string name, Transform parent, Dictionary<string, GameObject> named,
                               List<KeyValuePair<Component, JsonElement>> members)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            if (node.TryGetProperty("name", out JsonElement n)) named[n.GetString()] = go;
            if (node.TryGetProperty("active", out JsonElement a) && !a.GetBoolean()) go.SetActive(false);
            if (node.TryGetProperty("components", out JsonElement cs))
                foreach (JsonProperty c in cs.EnumerateObject())
                    members.Add(new KeyValuePair<Component, JsonElement>(go.AddComponent(FindType(c.Name)), c.Value));
            if (node.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray())
                    Make(child, child.GetProperty("name").GetString(), go.transform, named, members);
            return go;
        }

        static void Set(Component c, string member, JsonElement v, Dictionary<string, GameObject> named)
        {
            Type type = Host.MemberType(c.GetType(), member);
            if (!typeof(UnityEventBase).IsAssignableFrom(type))
            {
                Host.Set(c, member, Value(v, type, named));
                return;
            }
            UnityEventBase ev = (UnityEventBase)Activator.CreateInstance(type);
            string[] call = v.GetString().Split('.');
            ev.calls.Add(arg => Send(c.gameObject, FindType(call[0]), call[1], arg));
            Host.Set(c, member, ev);
        }

        static void Send(GameObject from, Type type, string method, object arg)
        {
            Object target = null;
            for (Transform t = from.transform; t != null && target == null; t = t.parent)
                target = t.gameObject.GetComponent(type);
            if (target == null) target = Host.Find(type);
            if (arg == null || !Host.Call(target, method, arg)) Host.Call(target, method);
        }

        static object Value(JsonElement v, Type t, Dictionary<string, GameObject> named)
        {
            if (t == typeof(GameObject)) return named[v.GetString()];
            if (typeof(Component).IsAssignableFrom(t)) return named[v.GetString()].GetComponent(t);
            if (typeof(Object).IsAssignableFrom(t)) return Host.Asset(t, v.GetString());
            if (t.IsEnum) return Enum.Parse(t, v.GetString());
            Type item = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (item == null) return JsonSerializer.Deserialize(v.GetRawText(), t, options);
            List<object> items = new List<object>();
            foreach (JsonElement e in v.EnumerateArray()) items.Add(Value(e, item, named));
            IList list = t.IsArray ? Array.CreateInstance(item, items.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < items.Count; i++)
                if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
            return list;
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in a.IsDynamic ? Type.EmptyTypes : a.GetExportedTypes())
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
            throw new TypeLoadException("No component type " + name);
        }
    }
}

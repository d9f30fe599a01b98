// Stand-in for UnityEngine's assets and Resources (not Unity's code). Resources.Load reads text assets from
// the Resources folder beside the program, builds prefabs from Resources/prefabs.txt (`path: Type, Type`,
// fields of Object types wired to blank placeholder children; `inactive` in the list: saved inactive; `field=value`
// after a type: a value saved in that component's field, `field=/` the prefab's root), and gives
// blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes;

        public string text { get { return Encoding.UTF8.GetString(bytes ?? new byte[0]).TrimStart('\uFEFF'); } }
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D() : this(1, 1) { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }

        public void Apply() { }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Texture mainTexture = new Texture2D();
        public Color color = Color.white;
        public Shader shader = new Shader(); // (every material has one)

        public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex"; }

        public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; }
    }

    public class Font : Object
    {
        public Material material = new Material();

        public void RequestCharactersInTexture(string characters) { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static Dictionary<string, string[]> prefabs;

        public static string root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            Object o;
            if (!loaded.TryGetValue(path, out o))
            {
                o = (Object)LoadPrefab(path) ?? LoadText(path);
                if (o != null) loaded[path] = o;
            }
            if (o != null) return type.IsInstanceOfType(o) ? o : null;
            // an effect is a prefab: a blank one
            if (path.StartsWith("EffectPrefabs/") && (type == typeof(Object) || type == typeof(GameObject)))
                return loaded[path] = new GameObject(Path.GetFileName(path), true);
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(TextAsset)) return null;
            // art: a blank placeholder of the kind asked for
            Type kind = type == typeof(Object) ? typeof(Texture2D) : type == typeof(Texture) ? typeof(Texture2D) : type;
            if (kind.IsAbstract) return null;
            o = (Object)Activator.CreateInstance(kind, true);
            o.name = Path.GetFileName(path);
            return o;
        }

        static TextAsset LoadText(string path)
        {
            string file = Path.Combine(root, path);
            string dir = Path.GetDirectoryName(file);
            string found = File.Exists(file) ? file : File.Exists(file + ".txt") ? file + ".txt"
                : Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
            if (found == null) return null;
            return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(found) };
        }

        static GameObject LoadPrefab(string path)
        {
            if (prefabs == null)
            {
                prefabs = new Dictionary<string, string[]>();
                string file = Path.Combine(root, "prefabs.txt");
                if (File.Exists(file))
                    foreach (string raw in File.ReadAllLines(file))
                    {
                        string line = raw.Trim();
                        int colon = line.IndexOf(':');
                        if (line.Length == 0 || line.StartsWith("#") || colon < 0) continue;
                        prefabs[line.Substring(0, colon).Trim()] = line.Substring(colon + 1)
                            .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
                    }
            }
            string[] types;
            if (!prefabs.TryGetValue(path, out types)) return null;
            GameObject g = new GameObject(Path.GetFileName(path), true);
            AddComponents(g, types, path);
            // lines "path/child/...: Type" give the prefab named children (scripts find them by name);
            // "child=field[i]" also wires the child into that element of an array field
            foreach (KeyValuePair<string, string[]> kv in prefabs.Where(p => p.Key.StartsWith(path + "/")).OrderBy(p => p.Key.Length))
            {
                Transform parent = g.transform;
                foreach (string step in kv.Key.Substring(path.Length + 1).Split('/'))
                {
                    string part = step.Split('=')[0];
                    Transform child = parent.Find(part);
                    if (child == null)
                    {
                        child = new GameObject(part, false).transform;
                        child.AttachTo(parent);
                    }
                    if (step.Contains("=")) aliases.AddOrUpdate(child, step.Split('=')[1]);
                    declared.AddOrUpdate(child, part);
                    parent = child;
                }
                AddComponents(parent.gameObject, kv.Value, kv.Key);
            }
            foreach (Component c in g.GetComponentsInChildren<Component>(true)) Wire(c, 0);
            return g;
        }

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Transform, string> aliases = new System.Runtime.CompilerServices.ConditionalWeakTable<Transform, string>();
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Component, HashSet<string>> empty = new System.Runtime.CompilerServices.ConditionalWeakTable<Component, HashSet<string>>();
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Transform, string> declared = new System.Runtime.CompilerServices.ConditionalWeakTable<Transform, string>();

        // a child (at any depth) by its name, or by the field element it was given for; declaredOnly: only
        // the children that prefabs.txt names (a reference from elsewhere in the prefab)
        static Transform FindWired(Transform parent, string name, bool declaredOnly = false)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                string alias;
                if ((child.name == name || (aliases.TryGetValue(child, out alias) && alias == name))
                    && (!declaredOnly || declared.TryGetValue(child, out alias))) return child;
                Transform deeper = FindWired(child, name, declaredOnly);
                if (deeper != null) return deeper;
            }
            return null;
        }

        static void AddComponents(GameObject g, string[] types, string path)
        {
            Component last = null;
            foreach (string name in types)
            {
                // "inactive": the object is saved inactive in the prefab (a script activates it)
                if (name == "inactive") { g.SetActiveFlag(false); continue; }
                // "field=value": a value the prefab saves in a field of the component named before it (public or [SerializeField])
                int eq = name.IndexOf('=');
                // "position=x y z": where the object stands in its parent (map rooms' points)
                if (name.StartsWith("position="))
                {
                    g.transform.localPosition = ParseVector(name.Substring(eq + 1));
                    continue;
                }
                // "name=X": the name the prefab's object is saved under, where it is not its file's (a bundled effect)
                if (name.StartsWith("name="))
                {
                    g.name = name.Substring(eq + 1).Trim();
                    continue;
                }
                if (eq > 0 && last != null)
                {
                    FieldInfo f = last.GetType().GetField(name.Substring(0, eq).Trim(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (f == null) throw new InvalidOperationException("prefabs.txt: no field " + name + " for " + path);
                    // "field=" with no value: an Object field the prefab leaves empty (a script fills it at run time)
                    if (name.Substring(eq + 1).Trim().Length == 0) { empty.GetOrCreateValue(last).Add(f.Name); continue; }
                    // points saved in a Vector3[] field: "x y z;x y z"
                    string text = name.Substring(eq + 1).Trim();
                    // "field=/": a GameObject field that holds the prefab's root (a checkbox's event receiver)
                    if (text == "/") { f.SetValue(last, g.transform.root.gameObject); continue; }
                    f.SetValue(last, f.FieldType == typeof(Vector3[]) ? (object)text.Split(';').Select(ParseVector).ToArray()
                        : Convert.ChangeType(text, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                    continue;
                }
                Type t = Engine.FindType(name);
                if (t == null) throw new InvalidOperationException("prefabs.txt: no type " + name + " for " + path);
                last = g.AddComponent(t);
            }
        }

        static Vector3 ParseVector(string text)
        {
            float[] v = text.Trim().Split(' ').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }

        // fill the Object fields left empty, as the prefab's wiring would: a child for a GameObject or
        // component, a blank asset for art
        static void Wire(Component c, int depth)
        {
            for (Type t = c.GetType(); t != null && t.Namespace != "UnityEngine"; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    HashSet<string> left;
                    if (empty.TryGetValue(c, out left) && left.Contains(f.Name)) continue;
                    Type ft = f.FieldType;
                    // a string field the prefab saves without a value holds "", as Unity saves it (never null)
                    if (ft == typeof(string)) { if (f.GetValue(c) == null) f.SetValue(c, string.Empty); continue; }
                    // an array or list field takes the children named field[0], field[1] ... (a list is never null, as Unity saves it)
                    Type et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
                    if (et != null && typeof(Object).IsAssignableFrom(et))
                    {
                        List<object> found = new List<object>();
                        for (Transform item; (item = FindWired(c.transform, f.Name + "[" + found.Count + "]")) != null; )
                            found.Add(et == typeof(GameObject) ? (object)item.gameObject : !typeof(Component).IsAssignableFrom(et) ? Art(et, item.name)
                                : item.gameObject.GetComponent(et) ?? item.gameObject.AddComponent(et));
                        if (found.Count == 0 && ft.IsArray) continue;
                        if (ft.IsArray)
                        {
                            if (!ReferenceEquals(f.GetValue(c), null)) continue;
                            Array arr = Array.CreateInstance(et, found.Count);
                            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
                            f.SetValue(c, arr);
                        }
                        else
                        {
                            System.Collections.IList list = (System.Collections.IList)(f.GetValue(c) ?? Activator.CreateInstance(ft));
                            if (list.Count == 0) foreach (object o in found) list.Add(o);
                            f.SetValue(c, list);
                        }
                        continue;
                    }
                    if (!typeof(Object).IsAssignableFrom(ft) || ft.IsAbstract || !ReferenceEquals(f.GetValue(c), null)) continue;
                    if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                    {
                        // a child that prefabs.txt names after the field is the one wired to it
                        Transform named = FindWired(c.transform, f.Name) ?? FindWired(c.transform.root, f.Name, true);
                        if (named != null)
                        {
                            f.SetValue(c, ft == typeof(GameObject) ? (object)named.gameObject : named.gameObject.GetComponent(ft) ?? named.gameObject.AddComponent(ft));
                            continue;
                        }
                        if (ft == typeof(Transform)) continue;
                        if (depth >= 2) continue;
                        GameObject child = new GameObject(f.Name, false);
                        child.transform.AttachTo(c.transform);
                        if (ft == typeof(GameObject)) f.SetValue(c, child);
                        else
                        {
                            Component added = child.AddComponent(ft);
                            f.SetValue(c, added);
                            Wire(added, depth + 1);
                        }
                    }
                    else f.SetValue(c, Art(ft, f.Name));
                }
        }

        // a blank asset (texture, material ...) in place of the art; an art list's element comes with a child line
        static Object Art(Type t, string name)
        {
            Object art = (Object)Activator.CreateInstance(t, true);
            art.name = name;
            return art;
        }
    }
}

// Stand-in for the Unity engine: Resources, assets read from the repo's src/Resources/ folders (none is written).
//
// An asset is the file "<Resources folder>/<path>.<ext>": text (.txt .json .bytes .csv .xml ...) loads as a
// TextAsset; images (.png .jpg ...) as a blank Texture2D of the image's size (or a Sprite of it); sounds as a
// silent AudioClip; "<path>.json" also loads as a RuntimeAnimatorController (Animation/AnimatorGraph.cs), a ScriptableObject (its serialized fields, with an optional
// "$type" naming the class; a field holding an asset, in it or in its plain objects and lists, takes that asset's path) or as a prefab: either {"name", "tag", "layer", "active", "components": [{"$type", fields...}],
// "children": [same shape], a child's "position" its local position} or, for Load<SomeComponent>, that component's fields alone. A missing asset loads as null.
// In a prefab, a field holding an object takes a string: the path of an object in the prefab ("." its root, "A/B" a
// child), giving that object or its component of the field's type, else an asset path Load answers.
// Add(path, asset): an asset made in code (a prefab the Player builds, as the project's asset holds it) that Load
// answers for that path, before any file.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".md", ".tsv" };
        static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif" };
        static readonly string[] AudioExtensions = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> s_Made = new Dictionary<string, Object>();

        public static void Add(string path, Object asset) { s_Made[path] = asset; }

        // Forgets the assets loaded and made: a new start of the program loads them afresh, unchanged by the last run.
        internal static void Forget() { s_Cache.Clear(); s_Made.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object made;
            if (s_Made.TryGetValue(path, out made) && made != null)
                return made is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance) ? ((GameObject)made).GetComponent(systemTypeInstance) : systemTypeInstance.IsInstanceOfType(made) ? made : null;
            string file = FindFile(path, systemTypeInstance);
            if (file == null) return null;
            string key = file + "|" + systemTypeInstance.FullName;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached != null) return cached;
            // One asset a file, whatever type it was first asked for as: a prefab answers with its object, or its component of the type asked.
            foreach (KeyValuePair<string, Object> p in s_Cache)
            {
                if (!p.Key.StartsWith(file + "|", StringComparison.Ordinal) || p.Value == null) continue;
                GameObject prefab = p.Value as GameObject ?? (p.Value as Component)?.gameObject;
                Object found = prefab == null ? p.Value : typeof(Component).IsAssignableFrom(systemTypeInstance) ? prefab.GetComponent(systemTypeInstance) : prefab;
                if (systemTypeInstance.IsInstanceOfType(found)) return found;
            }
            Object asset = LoadFile(file, systemTypeInstance);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> list = new List<Object>();
            HashSet<string> seen = new HashSet<string>();
            foreach (string root in Roots())
            {
                string dir = Path.Combine(root, path.Replace('\\', '/').Trim('/'));
                List<string> files = new List<string>();
                if (Directory.Exists(dir)) files.AddRange(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                string single = FindIn(root, path, systemTypeInstance);
                if (single != null) files.Add(single);
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase) || !seen.Add(file)) continue;
                    string rel = file.Substring(root.Length + 1);
                    string assetPath = Path.Combine(Path.GetDirectoryName(rel), Path.GetFileNameWithoutExtension(rel)).Replace('\\', '/');
                    Object o = Load(assetPath, systemTypeInstance);
                    // A prefab's sub-assets are its objects' components: each of the type asked, its children's too.
                    Component c = o as Component;
                    foreach (Object each in c != null ? (Object[])c.gameObject.GetComponentsInChildren(systemTypeInstance, true) : new[] { o })
                        if (each != null && !list.Contains(each)) list.Add(each);
                }
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest(Load(path, type));
            request.Complete();
            return request;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(s_Cache))
                if (ReferenceEquals(p.Value, assetToUnload)) s_Cache.Remove(p.Key);
        }
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        // Every folder named Resources under src/, src/Resources first.
        static List<string> s_Roots;
        static List<string> Roots()
        {
            if (s_Roots != null) return s_Roots;
            s_Roots = new List<string>();
            string src = ResourceFiles.SourceRoot;
            if (src == null) return s_Roots;
            string main = Path.Combine(src, "Resources");
            if (Directory.Exists(main)) s_Roots.Add(main);
            foreach (string d in Directory.GetDirectories(src, "Resources", SearchOption.AllDirectories))
                if (!s_Roots.Contains(d)) s_Roots.Add(d);
            return s_Roots;
        }

        static string FindFile(string path, Type type)
        {
            foreach (string root in Roots())
            {
                string f = FindIn(root, path, type);
                if (f != null) return f;
            }
            return null;
        }

        static string FindIn(string root, string path, Type type)
        {
            string basePath = Path.Combine(root, path.Replace('\\', '/').Trim('/'));
            string dir = Path.GetDirectoryName(basePath);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(basePath);
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != name) continue;
                if (Kind(file, type) != null) return file;
            }
            return null;
        }

        static string Ext(string file) { return Path.GetExtension(file).ToLowerInvariant(); }

        // What a file can load as, for the type asked; null when it cannot.
        static string Kind(string file, Type type)
        {
            string ext = Ext(file);
            bool text = Array.IndexOf(TextExtensions, ext) >= 0, image = Array.IndexOf(ImageExtensions, ext) >= 0, audio = Array.IndexOf(AudioExtensions, ext) >= 0;
            if (type == typeof(Object)) return text || image || audio ? "any" : null;
            if (typeof(TextAsset).IsAssignableFrom(type)) return text ? "text" : null;
            if (type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type)) return image ? "image" : null;
            if (type == typeof(AudioClip)) return audio ? "audio" : null;
            if (type == typeof(RuntimeAnimatorController)) return ext == ".json" ? "json" : null;
            if (ext == ".json" && (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsInterface))
                return "json";
            return null;
        }

        static Object LoadFile(string file, Type type)
        {
            string ext = Ext(file);
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            if (Array.IndexOf(ImageExtensions, ext) >= 0)
            {
                Texture2D tex = BlankImage(file);
                tex.name = name;
                asset = type == typeof(Sprite) ? (Object)Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
            }
            else if (Array.IndexOf(AudioExtensions, ext) >= 0) asset = AudioClip.Create(name, 0, 1, 44100, false);
            else if (typeof(TextAsset).IsAssignableFrom(type)) asset = new TextAsset(File.ReadAllBytes(file));
            else if (ext == ".json") asset = LoadJson(File.ReadAllText(file), name, type);
            else if (type == typeof(Object)) asset = new TextAsset(File.ReadAllBytes(file));
            if (asset != null && !(asset is Component)) asset.name = name;
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        // Width and height from a PNG header; other images are 4x4. The pixels stay blank.
        static Texture2D BlankImage(string file)
        {
            int w = 4, h = 4;
            byte[] head = new byte[24];
            using (FileStream s = File.OpenRead(file))
            {
                if (s.Read(head, 0, 24) == 24 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
                {
                    w = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
                    h = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
                }
            }
            return new Texture2D(w, h);
        }

        static Object LoadJson(string json, string name, Type type)
        {
            JObject o = JObject.Parse(json);
            if (o["components"] is JArray)
            {
                GameObject prefab = BuildPrefab(o, name, null);
                Link(o, prefab, prefab);
                if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
                return prefab.GetComponent(type);
            }
            if (type == typeof(RuntimeAnimatorController)) return AnimatorGraph.Read(o);
            Type concrete = Named(o, type);
            if (concrete == null) return type == typeof(Object) ? new TextAsset(json) : null;
            if (typeof(ScriptableObject).IsAssignableFrom(concrete))
            {
                ScriptableObject so = (ScriptableObject)Activator.CreateInstance(concrete, true);
                JsonUtility.FromJsonOverwrite(json, so);
                // A reference to another asset: its path, as in a prefab.
                Refs(o, so, null);
                so.Awaken();
                return so;
            }
            if (typeof(Component).IsAssignableFrom(concrete))
            {
                GameObject prefab = GameObject.CreateAsset(name);
                Component c = prefab.AddComponent(concrete);
                JsonUtility.FromJsonOverwrite(json, c);
                Refs(o, c, null);
                return c;
            }
            return null;
        }

        // The class named by "$type", else the type asked for when it can be made.
        static Type Named(JObject o, Type asked)
        {
            string typeName = (string)o["$type"];
            if (typeName != null)
            {
                Type t = FindType(typeName);
                return t != null && asked.IsAssignableFrom(t) ? t : null;
            }
            return asked.IsAbstract || asked.IsInterface || asked == typeof(Object) ? null : asked;
        }

        // A class by its full name, else the first one of that short name.
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && (t.FullName == name || t.Name == name && found == null)) { found = t; if (t.FullName == name) break; }
                if (found != null && found.FullName == name) break;
            }
            s_Types[name] = found;
            return found;
        }

        static GameObject BuildPrefab(JObject o, string name, Transform parent)
        {
            GameObject go = parent == null ? GameObject.CreateAsset((string)o["name"] ?? name) : new GameObject((string)o["name"] ?? name);
            if (parent != null)
            {
                go.m_SceneHandle = 0;
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            if (o["tag"] != null) go.tag = (string)o["tag"];
            if (o["layer"] != null) go.layer = (int)o["layer"];
            if (o["active"] != null) go.SetActiveQuiet((bool)o["active"]);
            if (o["position"] != null) go.transform.localPosition = JsonUtility.FromJson<Vector3>(o["position"].ToString());
            List<Component> listed = new List<Component>();
            foreach (JToken c in (JArray)o["components"])
            {
                Type t = FindType((string)c["$type"] ?? "");
                if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
                // A component that another requires (RequireComponent) is made with it: the prefab's entry is that one.
                Component comp = Array.Find(go.GetComponents(t), made => made.GetType() == t && !listed.Contains(made)) ?? go.AddComponent(t);
                listed.Add(comp);
                JsonUtility.FromJsonOverwrite(c.ToString(), comp);
            }
            JArray children = o["children"] as JArray;
            if (children != null)
                foreach (JToken child in children) BuildPrefab((JObject)child, name, go.transform);
            return go;
        }

        // The prefab's object references, set once all its objects are made.
        static void Link(JObject o, GameObject go, GameObject root)
        {
            foreach (JToken c in (JArray)o["components"])
            {
                Type type = FindType((string)c["$type"] ?? "");
                Component comp = type == null ? null : go.GetComponent(type);
                if (comp != null) Refs((JObject)c, comp, root.transform);
            }
            JArray children = o["children"] as JArray;
            if (children != null)
                for (int k = 0; k < children.Count; k++) Link((JObject)children[k], go.transform.GetChild(k).gameObject, root);
        }

        // The object references of a component or asset, in its fields and in the plain serialized classes and
        // lists it holds: a string naming a part of the prefab (root given) or an asset path.
        static void Refs(JObject o, object target, Transform root)
        {
            foreach (JProperty p in o.Properties())
            {
                System.Reflection.FieldInfo f = null;
                for (Type t = target.GetType(); f == null && t != null; t = t.BaseType)
                    f = t.GetField(p.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f == null) continue;
                object value = f.GetValue(target);
                if (p.Value.Type == JTokenType.String && typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(target, Ref((string)p.Value, f.FieldType, root));
                else if (p.Value is JArray && JsonUtility.ObjectElement(f.FieldType) != null)
                {
                    // A list of references: made here, as JsonUtility holds no object reference.
                    Type element = JsonUtility.ObjectElement(f.FieldType);
                    System.Collections.IList list = f.FieldType.IsArray ? (System.Collections.IList)Array.CreateInstance(element, ((JArray)p.Value).Count) : (System.Collections.IList)Activator.CreateInstance(f.FieldType);
                    for (int i = 0; i < ((JArray)p.Value).Count; i++)
                    {
                        Object item = Ref((string)p.Value[i], element, root);
                        if (f.FieldType.IsArray) list[i] = item;
                        else list.Add(item);
                    }
                    f.SetValue(target, list);
                }
                else if (p.Value is JArray && value is System.Collections.IList)
                {
                    System.Collections.IList list = (System.Collections.IList)value;
                    JArray items = (JArray)p.Value;
                    for (int i = 0; i < items.Count && i < list.Count; i++)
                        if (items[i] is JObject && list[i] != null && !(list[i] is Object)) Refs((JObject)items[i], list[i], root);
                }
                else if (p.Value is JObject && value != null && !(value is Object)) Refs((JObject)p.Value, value, root);
            }
        }

        static Object Ref(string path, Type type, Transform root)
        {
            Transform t = root == null ? null : path == "." ? root : root.Find(path);
            return t == null ? Load(path, type) : type == typeof(GameObject) ? t.gameObject : (Object)t.GetComponent(type);
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        readonly Object m_Asset;
        internal ResourceRequest(Object asset) { m_Asset = asset; }
        public Object asset { get { return m_Asset; } }
    }
}

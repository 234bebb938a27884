using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The few calls the scene builders share: an object under a parent, a component with its
    /// fields set, a prefab, UI texts, buttons and toggles, and blank placeholder art.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// An object at a local position. It is put under its parent before any component is added,
        /// so a child of a prefab is a prefab object from the start.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null, int layer = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            if (tag != null)
                go.tag = tag;
            go.layer = layer;
            return go;
        }

        public static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, string tag = null, int layer = 0)
        {
            return Obj(name, parent.transform, x, y, tag, layer);
        }

        /// <summary>
        /// A prefab, registered as a Resources asset under each given folder.
        /// </summary>
        public static GameObject Prefab(string name, params string[] folders)
        {
            GameObject prefab = EngineHost.NewPrefab(name);
            foreach (string folder in folders)
                Resources.Register(folder + "/" + name, prefab);
            return prefab;
        }

        public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component
        {
            T component = go.AddComponent<T>();
            if (init != null)
                init(component);
            return component;
        }

        public static GameObject With<T>(this GameObject go, Action<T> init = null) where T : Component
        {
            go.Add(init);
            return go;
        }

        public static GameObject Inactive(this GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        public static Rigidbody2D Body(this GameObject go, float mass = 1, float gravity = 1)
        {
            return go.Add<Rigidbody2D>(b => { b.mass = mass; b.gravityScale = gravity; });
        }

        public static BoxCollider2D Box(this GameObject go, float w, float h, bool trigger = false)
        {
            return go.Add<BoxCollider2D>(c => { c.size = new Vector2(w, h); c.isTrigger = trigger; });
        }

        public static CircleCollider2D Circle(this GameObject go, float radius, bool trigger = false)
        {
            return go.Add<CircleCollider2D>(c => { c.radius = radius; c.isTrigger = trigger; });
        }

        public static SpriteRenderer Art(this GameObject go, string sprite)
        {
            return go.Add<SpriteRenderer>(r => r.sprite = Sprite(sprite));
        }

        public static Text Label(Transform parent, string name, string text)
        {
            return Obj(name, parent).Add<Text>(t => t.text = text);
        }

        public static Text Label(GameObject parent, string name, string text)
        {
            return Label(parent.transform, name, text);
        }

        /// <summary>
        /// A button with its caption in a child Text; the host's click command names the method it
        /// calls.
        /// </summary>
        public static GameObject Button(GameObject parent, string name, string caption)
        {
            GameObject go = Obj(name, parent);
            go.Add<Image>();
            go.Add<Button>();
            Label(go, "Text", caption);
            return go;
        }

        public static Button[] Buttons(params GameObject[] objects)
        {
            return Array.ConvertAll(objects, o => o.GetComponent<Button>());
        }

        /// <summary>
        /// A toggle with a child Text that its script may rewrite.
        /// </summary>
        public static GameObject Toggle(GameObject parent, string name, out Text label)
        {
            GameObject go = Obj(name, parent);
            go.Add<Image>();
            go.Add<Toggle>(t => t.isOn = false);
            label = Label(go, "Label", string.Empty);
            return go;
        }

        /// <summary>
        /// A root named Canvas (or the given name) holding the scene's UI, and the EventSystem the
        /// UI scripts select buttons with.
        /// </summary>
        public static GameObject Canvas(string name = "Canvas", string tag = null)
        {
            Obj("EventSystem").Add<EventSystem>();
            return Obj(name, (Transform)null, 0, 0, tag).With<RectTransform>();
        }

        public static GameObject Camera(float x = 0, float y = 0)
        {
            GameObject go = Obj("Main Camera", (Transform)null, x, y, "MainCamera");
            go.transform.position = new Vector3(x, y, -10);
            go.Add<Camera>();
            return go;
        }

        public static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }

        public static AudioClip[] Clips(string name, int count = 2)
        {
            AudioClip[] clips = new AudioClip[count];
            for (int i = 0; i < count; i++)
                clips[i] = Clip(name + (i + 1));
            return clips;
        }

        public static Sprite Sprite(string name)
        {
            return new Sprite { name = name };
        }
    }
}

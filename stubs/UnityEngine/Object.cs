// Stand-in of the Unity engine (host): the object model — Object, GameObject, Component, Transform, RectTransform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// Marks engine bookkeeping fields that Instantiate must not copy.
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NoCopyAttribute : Attribute { }

    /// <summary>
    /// Imitates Unity's object model. Objects carry an id and a destroyed flag, so == and the bool
    /// conversion treat a destroyed object as null. A GameObject keeps its Transform at index 0 of
    /// its component list; adding a UI graphic or selectable swaps that Transform for a
    /// RectTransform in place, moving the parent and children across. Transforms store local
    /// position, rotation and scale and get world values by multiplying Affine matrices up the
    /// parent chain. Reparenting and SetActive go through Engine.ChangeHierarchy, and new
    /// components go through Engine.ComponentAdded.
    /// </summary>
    public class Object
    {
        static int nextId;
        [NoCopy] internal int id = ++nextId;
        [NoCopy] internal bool destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value ?? ""; }

        internal void NewId() => id = ++nextId;
        /// A copy of an asset (Material, clip...) for Instantiate.
        internal virtual Object CloneAsset() { var o = (Object)MemberwiseClone(); o.NewId(); o.name = name + "(Clone)"; return o; }
        internal static bool IsNull(Object o) => o is null || o.destroyed;

        // A destroyed object compares equal to null and converts to false, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        /// Destroys the object at the end of the frame.
        public static void Destroy(Object obj) => Engine.DestroyLater(obj);

        /// Keeps the object's root GameObject across scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) => Engine.Instantiate(original, null, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false, default, default);
        /// The copy becomes a child of parent, keeping the original's local position, rotation and scale.
        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Engine.Instantiate(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Instantiate(original, null, true, position, rotation);

        /// The first component of type T on an active scene object (creation order).
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Engine.ActiveComponents(type)) return c;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Component c in Engine.ActiveComponents(typeof(T))) list.Add((T)(Object)c);
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NoCopy] internal readonly List<Component> components = new List<Component>();
        [NoCopy] internal bool prefab;          // a template built by Host.Prefab: outside every scene
        [NoCopy] internal bool keepOnLoad;      // DontDestroyOnLoad
        [NoCopy] internal bool pendingDestroy;
        [NoCopy] internal long serial;          // creation order
        internal bool activeSelfFlag = true;
        string _tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { this.name = name; components.Add(new Transform { owner = this }); Engine.Register(this); }
        /// Also the way to make a UI object: new GameObject(name, typeof(RectTransform)) gives it a RectTransform.
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any string is accepted here, and null becomes "Untagged"; Unity instead throws for a tag
        /// that is not defined in the project's tag list.
        /// </summary>
        public string tag { get => _tag; set => _tag = value ?? "Untagged"; }
        public int layer { get; set; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                    if (!t.owner.activeSelfFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag) return;
            Engine.ChangeHierarchy(this, () => activeSelfFlag = value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(RectTransform).IsAssignableFrom(componentType)) return MakeRect();
            if (typeof(Transform).IsAssignableFrom(componentType)) return null;
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
                throw new ArgumentException("AddComponent: " + componentType + " is not a component type");
            // UI graphics and selectables live on RectTransforms (Unity's RequireComponent on them).
            if (typeof(UI.Graphic).IsAssignableFrom(componentType) || typeof(UI.Selectable).IsAssignableFrom(componentType)) MakeRect();
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            Engine.FillEmptyFields(c);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        /// Swaps the plain Transform for a RectTransform (keeping place, parent and children).
        RectTransform MakeRect()
        {
            if (transform is RectTransform rt) return rt;
            Transform old = transform;
            rt = new RectTransform { owner = this, localPos = old.localPos, localRot = old.localRot, localScl = old.localScl, parentT = old.parentT };
            rt.childList.AddRange(old.childList);
            foreach (Transform ch in rt.childList) ch.parentT = rt;
            if (old.parentT != null) old.parentT.childList[old.parentT.childList.IndexOf(old)] = rt;
            components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        /// The first active scene object with that name; a name with '/' is a path from a root object.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains('/'))
            {
                string path = name.TrimStart('/');
                int cut = path.IndexOf('/');
                string first = path.Substring(0, cut), rest = path.Substring(cut + 1);
                foreach (GameObject g in Engine.LiveObjects())
                {
                    if (g.transform.parentT != null || g.name != first || !g.activeInHierarchy) continue;
                    Transform t = g.transform.Find(rest);
                    if (t != null && t.owner.activeInHierarchy) return t.owner;
                }
                return null;
            }
            foreach (GameObject g in Engine.LiveObjects())
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject g in Engine.LiveObjects()) if (g.tag == tag && g.activeInHierarchy) list.Add(g);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        [NoCopy] internal GameObject owner;
        [NoCopy] internal bool pendingDestroy;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (value == enabledFlag) return;
                enabledFlag = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && owner != null && owner.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NoCopy] internal bool awoken, started, enableSent, queued;

        public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName, null, false);
        public Coroutine StartCoroutine(string methodName, object value) => Engine.StartCoroutine(this, methodName, value, true);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.method == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);
        /// Calls the method with that name (private ones too) after time seconds.
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }

    public class Transform : Component, IEnumerable
    {
        [NoCopy] internal Transform parentT;
        [NoCopy] internal readonly List<Transform> childList = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value.Normalized(); }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => LocalToWorld().Point(Vector3.zero);
            set => localPos = parentT == null ? value : parentT.WorldToLocal(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : (parentT.rotation * localRot).Normalized();
            set => localRot = (parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value).Normalized();
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// The world scale: the diagonal of the world matrix with the world rotation taken out.
        public Vector3 lossyScale
        {
            get
            {
                if (parentT == null) return localScl;
                Affine m = LocalToWorld();
                Quaternion inv = Quaternion.Inverse(rotation);
                return new Vector3((inv * m.Column(0)).x, (inv * m.Column(1)).y, (inv * m.Column(2)).z);
            }
        }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => childList.Count;
        public Transform GetChild(int index) => childList[index];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            for (Transform t = p; t != null; t = t.parentT) if (t == this) return;   // no cycles
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Engine.ChangeHierarchy(owner, () =>
            {
                parentT?.childList.Remove(this);
                parentT = p;
                p?.childList.Add(this);
                if (!worldPositionStays) return;
                rotation = wr;
                position = wp;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            });
        }
        static float Div(float a, float b) => Math.Abs(b) < 1e-12f ? a : a / b;

        /// A child by name, or a path of names "a/b"; inactive children are found too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.childList) if (c.owner.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// Rotates by euler angles around the local axes.
        public void Rotate(Vector3 eulers) => localRotation = localRot * Quaternion.Euler(eulers);

        /// <summary>
        /// Enumerates a copy of the child list taken when the loop starts, so reparenting or
        /// removing children inside a foreach still visits every child that was there at the start.
        /// Unity's enumerator reads the live list by index, so there removing children during the
        /// loop can skip some.
        /// </summary>
        public IEnumerator GetEnumerator() => new List<Transform>(childList).GetEnumerator();

        internal Affine LocalToWorld()
        {
            Affine m = Affine.TRS(localPos, localRot, localScl);
            return parentT == null ? m : parentT.LocalToWorld() * m;
        }
        internal Vector3 TransformPointInternal(Vector3 p) => LocalToWorld().Point(p);
        internal Vector3 WorldToLocal(Vector3 world)
        {
            Affine m = LocalToWorld();
            if (m.TryInverse(out Affine inv)) return inv.Point(world);
            return Quaternion.Inverse(rotation) * (world - m.Point(Vector3.zero));
        }

        /// This object and its descendants, parents first.
        internal List<GameObject> Subtree(bool includeInactive = true)
        {
            var list = new List<GameObject>();
            void Walk(Transform t)
            {
                if (!includeInactive && !t.owner.activeInHierarchy) return;
                list.Add(t.owner);
                foreach (Transform c in t.childList) Walk(c);
            }
            Walk(this);
            return list;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }

    /// A 3x3 linear part (rows) plus a translation: the transform matrices.
    internal struct Affine
    {
        public double m00, m01, m02, m10, m11, m12, m20, m21, m22, tx, ty, tz;

        public static Affine TRS(Vector3 p, Quaternion q, Vector3 s)
        {
            double x = q.x, y = q.y, z = q.z, w = q.w;
            return new Affine
            {
                m00 = (1 - 2 * (y * y + z * z)) * s.x, m01 = 2 * (x * y - w * z) * s.y, m02 = 2 * (x * z + w * y) * s.z,
                m10 = 2 * (x * y + w * z) * s.x, m11 = (1 - 2 * (x * x + z * z)) * s.y, m12 = 2 * (y * z - w * x) * s.z,
                m20 = 2 * (x * z - w * y) * s.x, m21 = 2 * (y * z + w * x) * s.y, m22 = (1 - 2 * (x * x + y * y)) * s.z,
                tx = p.x, ty = p.y, tz = p.z,
            };
        }

        public static Affine operator *(Affine a, Affine b) => new Affine
        {
            m00 = a.m00 * b.m00 + a.m01 * b.m10 + a.m02 * b.m20,
            m01 = a.m00 * b.m01 + a.m01 * b.m11 + a.m02 * b.m21,
            m02 = a.m00 * b.m02 + a.m01 * b.m12 + a.m02 * b.m22,
            m10 = a.m10 * b.m00 + a.m11 * b.m10 + a.m12 * b.m20,
            m11 = a.m10 * b.m01 + a.m11 * b.m11 + a.m12 * b.m21,
            m12 = a.m10 * b.m02 + a.m11 * b.m12 + a.m12 * b.m22,
            m20 = a.m20 * b.m00 + a.m21 * b.m10 + a.m22 * b.m20,
            m21 = a.m20 * b.m01 + a.m21 * b.m11 + a.m22 * b.m21,
            m22 = a.m20 * b.m02 + a.m21 * b.m12 + a.m22 * b.m22,
            tx = a.m00 * b.tx + a.m01 * b.ty + a.m02 * b.tz + a.tx,
            ty = a.m10 * b.tx + a.m11 * b.ty + a.m12 * b.tz + a.ty,
            tz = a.m20 * b.tx + a.m21 * b.ty + a.m22 * b.tz + a.tz,
        };

        public Vector3 Point(Vector3 p) => new Vector3(
            (float)(m00 * p.x + m01 * p.y + m02 * p.z + tx),
            (float)(m10 * p.x + m11 * p.y + m12 * p.z + ty),
            (float)(m20 * p.x + m21 * p.y + m22 * p.z + tz));
        public Vector3 Vector(Vector3 v) => new Vector3(
            (float)(m00 * v.x + m01 * v.y + m02 * v.z),
            (float)(m10 * v.x + m11 * v.y + m12 * v.z),
            (float)(m20 * v.x + m21 * v.y + m22 * v.z));
        public Vector3 Column(int j) => j == 0 ? new Vector3((float)m00, (float)m10, (float)m20)
            : j == 1 ? new Vector3((float)m01, (float)m11, (float)m21) : new Vector3((float)m02, (float)m12, (float)m22);

        public bool TryInverse(out Affine r)
        {
            double c00 = m11 * m22 - m12 * m21, c01 = m12 * m20 - m10 * m22, c02 = m10 * m21 - m11 * m20;
            double det = m00 * c00 + m01 * c01 + m02 * c02;
            r = default;
            if (Math.Abs(det) < 1e-18) return false;
            double id = 1.0 / det;
            r.m00 = c00 * id; r.m01 = (m02 * m21 - m01 * m22) * id; r.m02 = (m01 * m12 - m02 * m11) * id;
            r.m10 = c01 * id; r.m11 = (m00 * m22 - m02 * m20) * id; r.m12 = (m02 * m10 - m00 * m12) * id;
            r.m20 = c02 * id; r.m21 = (m01 * m20 - m00 * m21) * id; r.m22 = (m00 * m11 - m01 * m10) * id;
            r.tx = -(r.m00 * tx + r.m01 * ty + r.m02 * tz);
            r.ty = -(r.m10 * tx + r.m11 * ty + r.m12 * tz);
            r.tz = -(r.m20 * tx + r.m21 * ty + r.m22 * tz);
            return true;
        }
    }
}

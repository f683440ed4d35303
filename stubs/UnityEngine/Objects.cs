// Stand-in for the Unity engine: objects, game objects, components and the transform hierarchy,
// with only the members that the scripts in src/ and the host call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        /// <summary>A copy that joins the running scene; a game object is copied with its whole hierarchy.</summary>
        public static Object Instantiate(Object original) => Engine.Clone(original);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Engine.Clone(original);
            if (copy is GameObject obj)
            {
                obj.transform.position = position;
                obj.transform.rotation = rotation;
            }
            return copy;
        }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        internal Object Copy() => (Object)MemberwiseClone();

        private static bool IsNull(Object o) => o is null || o.destroyed;

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool active = true;

        /// <summary>A new object joins the running scene, with its own transform.</summary>
        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public Component[] GetComponents(Type type) => components.FindAll(type.IsInstanceOfType).ToArray();

        /// <summary>The first active object of the running scene with this name, or null.</summary>
        public static GameObject Find(string name) => Engine.scene.Find(o => o.active && o.name == name);
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public override string name
        {
            get => owner.name;
            set => owner.name = value;
        }

        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public Component[] GetComponents(Type type) => owner.GetComponents(type);
    }

    public class Behaviour : Component
    {
    }

    /// <summary>A script; the engine finds its private Start, FixedUpdate, Update and OnGUI by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Setting it keeps the world position and rotation, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParent(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform is null ? value
                : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        /// <summary>Turns the forward axis (z) toward the point, keeping world up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.magnitude < 1e-5f)
            {
                return;
            }
            float yaw = (float)Math.Atan2(d.x, d.z);
            float pitch = (float)Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
            rotation = Quaternion.EulerAngles(pitch, yaw, 0);
        }

        /// <summary>Turns by the angle in radians about an axis of its own frame.</summary>
        public void RotateAroundLocal(Vector3 axis, float angle)
        {
            localRotation = (localRotation * Quaternion.AngleAxis(angle, axis)).normalized;
        }

        /// <summary>The descendant at a path of child names such as "a/b/c", or null.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float pitch = 1;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class MeshFilter : Component
    {
    }

    public class Texture : Object
    {
    }
}

// A plain stand-in for the Unity engine, not the engine: the members that the scripts and a caller use. No
// rotation, physics or rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;

    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => MathF.Sqrt(sqrMagnitude);
    public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : this;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1f;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

public static class Mathf
{
    public static float Pow(float f, float p) => MathF.Pow(f, p);
    public static float Abs(float f) => MathF.Abs(f);
    public static float Clamp01(float f) => Math.Clamp(f, 0f, 1f);
}

public struct Color(float r, float g, float b, float a = 1f)
{
    public float r = r, g = g, b = b, a = a;

    public static Color Lerp(Color from, Color to, float t)
    {
        t = Mathf.Clamp01(t);
        return new(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
            from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
    }
}

public struct Plane(Vector3 inNormal, Vector3 inPoint)
{
    private Vector3 normal = inNormal.normalized;

    public float GetDistanceToPoint(Vector3 point) => normal.x * (point.x - inPoint.x)
        + normal.y * (point.y - inPoint.y) + normal.z * (point.z - inPoint.z);
}

public static class Time
{
    /// <summary>
    /// Fixed at 0.02 and writable in this stub; Unity measures each frame.
    /// </summary>
    public static float deltaTime = 0.02f;
}

public class Object
{
    internal static readonly List<GameObject> objects = new();

    public static T[] FindObjectsOfType<T>() =>
        objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }

    public GameObject()
    {
        transform = AddComponent<Transform>();
        objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    /// <summary>
    /// A message nobody handles does nothing here; Unity by default logs an error.
    /// </summary>
    public void SendMessage(string methodName, object value = null)
    {
        foreach (var component in components.ToArray())
            component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public
                | BindingFlags.NonPublic)?.Invoke(component, value == null ? null : new[] { value });
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    /// <summary>
    /// A field per component here; in Unity the tag belongs to the GameObject.
    /// </summary>
    public string tag;

    public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Searches inactive objects too, unlike Unity, which skips inactive GameObjects by default.
    /// </summary>
    public T GetComponentInChildren<T>() => gameObject.components.OfType<T>()
        .Concat(transform.children.Select(c => c.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);
}

// Position and scale only: there is no rotation.
public class Transform : Component
{
    internal readonly List<Transform> children = new();
    public Vector3 position;
    public Vector3 localScale = new(1f, 1f, 1f);

    public void SetParent(Transform parent) => parent.children.Add(this);

    public Vector3 InverseTransformPoint(Vector3 point) => new((point.x - position.x) / localScale.x,
        (point.y - position.y) / localScale.y, (point.z - position.z) / localScale.z);

    public Vector3 InverseTransformDirection(Vector3 direction) => direction;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
}

public class Camera : Behaviour
{
    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
}

public class Mesh
{
    private Vector3[] vertexArray = { };
    public Color[] colors;

    public Vector3[] vertices
    {
        get => (Vector3[])vertexArray.Clone();
        set => vertexArray = (Vector3[])value.Clone();
    }

    /// <summary>
    /// Both recalculations do nothing here; Unity recomputes normals and bounds.
    /// </summary>
    public void RecalculateNormals()
    {
    }

    public void RecalculateBounds()
    {
    }
}

public class MeshFilter : Component
{
    public Mesh mesh;
}

public class Collider : Component
{
}

public class MeshCollider : Collider
{
    public Mesh sharedMesh;
}

public struct ContactPoint(Vector3 point, Vector3 normal)
{
    public Vector3 point = point, normal = normal;
}

public class Collision(Vector3 impulse, params ContactPoint[] contacts)
{
    public Vector3 impulse { get; } = impulse;
    public int contactCount => contacts.Length;

    public int GetContacts(ContactPoint[] into)
    {
        contacts.CopyTo(into, 0);
        return contactCount;
    }
}

public class AudioClip
{
}

public class AudioSource : Behaviour
{
    public float volume = 1f;
    public AudioClip clip;
    public bool isPlaying { get; private set; }

    /// <summary>
    /// Plays even without a clip and never stops here, unlike Unity.
    /// </summary>
    public void Play() => isPlaying = true;
}

public class Animator : Behaviour
{
    private readonly Dictionary<string, bool> bools = new();

    public void SetBool(string name, bool value) => bools[name] = value;

    /// <summary>
    /// Unknown names give false silently here; Unity logs a warning.
    /// </summary>
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

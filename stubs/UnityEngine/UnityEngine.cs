// A plain stand-in for the Unity engine, which is not on these machines: only the members that the
// scripts in src/ and the example call, and a frame loop (Scene.Frame) that the example drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Only a null reference tests false here; in Unity a destroyed object also tests false.
/// </summary>
public class Object { public static implicit operator bool(Object o) { return o != null; } }

public class GameObject : Object
{
    public string name;
    public bool activeSelf = true;
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Scene.objects.Add(this);
    }

    public void SetActive(bool value) { activeSelf = value; }
    public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        (c as MonoBehaviour)?.Send("Awake");
        return c;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform { get { return gameObject.transform; } }
    public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    public override string ToString() { return gameObject.name; }
    public T[] GetComponentsInChildren<T>()
    {
        // This includes components on inactive children, which Unity's parameterless
        // GetComponentsInChildren leaves out.
        return gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
    }
}

public enum Space { World }

public class Transform : Component
{
    public Vector3 position, eulerAngles, localScale = new Vector3(1, 1, 1);
    internal List<Transform> children = new();
    /// <summary>
    /// The angles are added as they are, so y can go below 0 or past 360, unlike Unity, which
    /// reports eulerAngles from 0 to 360; relativeTo is ignored.
    /// </summary>
    public void Rotate(Vector3 eulers, Space relativeTo) { eulerAngles = eulerAngles + eulers; }
    public void SetParent(Transform parent) { parent.children.Add(this); }
}

public class Behaviour : Component { public bool enabled = true; }
public class Renderer : Behaviour { }
public class SphereCollider : Component { public float radius; }

/// <summary>
/// Message methods are found by name; a routine waits the WaitForSeconds it yields, else a frame.
/// </summary>
public class MonoBehaviour : Behaviour
{
    internal bool started;
    List<Routine> routines = new();

    public void CancelInvoke(string methodName) { routines.RemoveAll(r => r.name == methodName); }

    public void StartCoroutine(IEnumerator routine)
    {
        routines.Add(new Routine { steps = routine });
        Step(routines.Last());
    }

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        routines.Add(new Routine { name = methodName, due = Time.time + time, steps = Repeat(methodName, repeatRate) });
    }

    IEnumerator Repeat(string methodName, float repeatRate)
    {
        while (true)
        {
            Send(methodName);
            yield return new WaitForSeconds(repeatRate);
        }
    }

    internal void Send(string methodName)
    {
        try
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
        catch (TargetInvocationException e)
        {
            Debug.Log(e.InnerException.Message);
        }
    }

    internal void StepDue()
    {
        routines.Where(r => r.due <= Time.time).ToList().ForEach(r => Step(r));
    }

    void Step(Routine r)
    {
        try
        {
            if (!routines.Contains(r) || r.steps.MoveNext())
            {
                r.due = Time.time + Math.Max((r.steps.Current as WaitForSeconds)?.seconds ?? 0, 1e-4f);
                return;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        routines.Remove(r);
    }
}

class Routine { public string name; public float due; public IEnumerator steps; }

/// <summary>
/// The scene's objects, and the frame loop: Start, Update, the routines that are due, OnGUI.
/// </summary>
public static class Scene
{
    public static List<GameObject> objects = new();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        // Only an object's own activeSelf is checked, not its parents'. Disabled behaviours still
        // get Start, Update and OnGUI here, unlike in Unity.
        List<MonoBehaviour> live = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        foreach (MonoBehaviour b in live.Where(b => !b.started))
        {
            b.started = true;
            b.Send("Start");
        }
        live.ForEach(b => b.Send("Update"));
        live.ForEach(b => b.StepDue());
        live.ForEach(b => b.Send("OnGUI"));
        Input.mouseButtonDown = false;
        Input.scrollWheel = 0;
        GUILayout.pressed = null;
    }
}

public class WaitForSeconds
{
    public float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return a + b * -1; }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
}

// The camera looks along +z from the origin: screen point (x, y) is world point (x, y).
public class Camera
{
    public static Camera main = new Camera();
    public Ray ScreenPointToRay(Vector3 pos) { return new Ray { origin = pos }; }
    public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
}

public struct Ray { public Vector3 origin; }
public struct RaycastHit { public SphereCollider collider; }

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hitInfo)
    {
        // The ray's direction and length are ignored: the hit is the active sphere whose circle in
        // x and y holds the origin, and the one with the lowest z wins if several do.
        hitInfo.collider = Scene.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<SphereCollider>()).Where(c => c)
            .Where(c => Math.Pow(c.transform.position.x - ray.origin.x, 2) + Math.Pow(c.transform.position.y - ray.origin.y, 2) <= c.radius * c.radius)
            .MinBy(c => c.transform.position.z);
        return hitInfo.collider;
    }
}

public enum WrapMode { Once, PingPong }

public struct Keyframe
{
    public float time, value;
    public Keyframe(float time, float value) { this.time = time; this.value = value; }
}

public class AnimationCurve
{
    Keyframe[] keys;
    public WrapMode postWrapMode;
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

    /// <summary>
    /// Linear between keys, held past the ends; PingPong runs back and forth past the last key.
    /// </summary>
    public float Evaluate(float time)
    {
        float end = keys[keys.Length - 1].time;
        time = postWrapMode == WrapMode.PingPong ? end - Math.Abs(time % (2 * end) - end) : Math.Clamp(time, keys[0].time, end);
        int i = Math.Max(1, Array.FindIndex(keys, k => k.time >= time));
        Keyframe a = keys[i - 1], b = keys[i];
        // This draws straight lines between keys, where Unity's curves follow each key's tangents.
        return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
    }
}

public struct Color
{
    public float r, g, b;
    public static Color green = new Color { g = 1 }, red = new Color { r = 1 };
}

public struct Rect { public Rect(float x, float y, float width, float height) { } }
public static class Time { public static float deltaTime, time; }

public static class Input
{
    public static Vector3 mousePosition;
    public static bool mouseButtonDown;
    public static float scrollWheel;
    public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
    public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scrollWheel : 0; }
}

public static class GUILayout
{
    public static string pressed;
    public static bool Button(string text) { return text == pressed; }
}

public static class GUI
{
    public static string text;
    public static string TextArea(Rect position, string text) { return GUI.text = text; }
}

public static class Random
{
    static System.Random random = new();
    public static int Range(int min, int max) { return random.Next(min, max); }
}

public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public class HideInInspector : Attribute { }
public class SerializeField : Attribute { }

// Helpers that build scene objects in code, as a scene file would hold them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each helper creates and returns one new object or component. Callers chain them, passing a
/// returned transform as the next parent to build nested UI.
/// </summary>
public static class B
{
    // A plain object; UI objects (parent with a RectTransform, or ui) get a RectTransform.
    public static GameObject Go(string name, Transform parent = null, bool active = true, bool ui = false)
    {
        // A RectTransform is added when ui is set or when the parent already has one, so every
        // descendant of a UI root gets one without passing ui again. A parentless object without
        // ui gets a plain Transform.
        var go = ui || parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale as created, so
        // it sits at the parent's origin until a caller moves it.
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }
    public static Transform T(string name, Transform parent = null, bool active = true) => Go(name, parent, active).transform;
    /// <summary>
    /// Each call makes a new object. A second component on the same object needs AddComponent on
    /// the returned one.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Go(name, parent, active).AddComponent<T>();

    public static Text Txt(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Add<Text>(name, parent, active);
        t.text = text;
        return t;
    }
    public static Image Img(string name, Transform parent, bool active = true) => Add<Image>(name, parent, active);

    public static Button Btn(string name, Transform parent, UnityAction onClick = null, bool active = true)
    {
        var b = Go(name, parent, active);
        b.AddComponent<Image>();
        var btn = b.AddComponent<Button>();
        if (onClick != null) btn.onClick.AddListener(onClick);
        return btn;
    }

    // Pointer events wired as the scene's event trigger holds them.
    public static EventTrigger Pointer(GameObject go, UnityAction down = null, UnityAction up = null, UnityAction drag = null)
    {
        // A second call on the same object adds to the trigger the first call created. Both sets
        // of listeners then run, in the order they were added.
        var t = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
        if (down != null) t.pointerDown.AddListener(down);
        if (up != null) t.pointerUp.AddListener(up);
        if (drag != null) t.drag.AddListener(drag);
        return t;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        var c = go.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    public static T[] Many<T>(int n, Func<int, T> make)
    {
        var a = new T[n];
        // Calls make with 0, 1, … n-1 in order, so any objects it creates are parented in index
        // order. An n of zero gives an empty array.
        for (int i = 0; i < n; i++) a[i] = make(i);
        return a;
    }

    public static Sprite Sprite(string name) => new Sprite { name = name };
    public static AudioClip Clip(string name) => new AudioClip { name = name };
}

// The engine stand-in's own host API (not a Unity API): what the engine would do around the game — register scenes
// and resources, run frames, feed input, click, read back records, reset everything.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = Engine.FrameTime;
        public sealed class AudioPlay
        {
            public AudioClip Clip;
            public string ClipName => Clip != null ? Clip.name : null;
        }
        public sealed class GizmoCall
        {
            public string Method; public Color Color; public Matrix4x4 Matrix; public Vector3 A, B;
            public override string ToString() => Method + " " + A + " " + B + " " + Color;
        }

        // records (Reset clears them; LogToConsole is a switch Reset leaves alone)
        public static readonly List<string> Logs = new();
        public static readonly List<Exception> Exceptions = new();
        public static bool LogToConsole = true;
        public static readonly List<string> OpenedUrls = new();
        public static string LastOpenedUrl => OpenedUrls.Count > 0 ? OpenedUrls[^1] : null;
        public static readonly List<AudioPlay> AudioPlayed = new();
        public static readonly List<GizmoCall> GizmoCalls = new();
        public static readonly List<string> Screenshots = new();

        public static string AppVersion { get => Application.version; set => Application.version = value; }
        public static RuntimePlatform Platform { get => Application.platform; set => Application.platform = value; }
        public static void SetRemoteSetting(string key, object value) => RemoteSettings.Set(key, value);
        public static void UpdateRemoteSettings() => RemoteSettings.RaiseUpdated();

        // Destroys every object (OnDisable / OnDestroy run) and clears all engine state.
        public static void Reset()
        {
            Engine.Reset();
            Logs.Clear(); Exceptions.Clear(); OpenedUrls.Clear(); AudioPlayed.Clear(); GizmoCalls.Clear(); Screenshots.Clear();
            Random.Reset(); Input.Reset(); PlayerPrefs.Reset(); RemoteSettings.Reset(); Application.Reset();
            Resources.Reset(); Gizmos.Reset(); RenderSettings.Reset(); AudioListener.volume = 1f;
        }

        // name: a label only.
        public static void RegisterScene(int buildIndex, Action builder, string name = null) => Engine.sceneBuilders[buildIndex] = builder;
        // Makes objects with their Awake / OnEnable held back until the builder returns (as a scene load does).
        public static void Build(Action builder) => Engine.Build(builder);
        // An asset: no lifecycle, not found by Find / FindObjectsOfType, no triggers, kept over scene loads.
        public static GameObject MakePrefab(GameObject go) { go.asset = true; Engine.Refresh(go); return go; }
        // Several per path; a GameObject is made a prefab.
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go) MakePrefab(go);
            Resources.Register(path, asset);
        }

        public static void Frame() => Engine.Frame();
        public static void Frames(int count) { for (int i = 0; i < count; i++) Engine.Frame(); }
        public static void Advance(float seconds) => Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4));

        // GetKeyDown is true during the next frame.
        public static void PressKey(KeyCode key) => Input.QueueKey(key);
        // One finger state per coming frame.
        public static void Touch(Vector2 position, TouchPhase phase) => Input.QueueTouch(position, phase);
        // From the centre of the 1080x1920 screen: Began, Moved (half), Moved (end), Ended over four frames.
        public static void Swipe(float dx, float dy)
        {
            Touch(new Vector2(540, 960), TouchPhase.Began);
            Touch(new Vector2(540 + dx / 2, 960 + dy / 2), TouchPhase.Moved);
            Touch(new Vector2(540 + dx, 960 + dy), TouchPhase.Moved);
            Touch(new Vector2(540 + dx, 960 + dy), TouchPhase.Ended);
        }
        // The Button on go or its nearest parent having one (onClick runs when active, enabled and interactable);
        // else, when go has a Collider, OnMouseDown. False when nothing took it.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.IsLive) return false;
            for (var t = go.transform; t != null; t = t.m_Parent)
                if (t.GetComponent<Button>() is Button b)
                {
                    if (b.isActiveAndEnabled && b.interactable) b.onClick.Invoke();
                    return true;
                }
            if (go.GetComponent<Collider>() == null) return false;
            Engine.SendToObject(go, "OnMouseDown", null);
            return true;
        }
        // The first active live object of that name.
        public static bool Click(string name) => Click(FindAll(name).Find(go => go.activeInHierarchy));

        // Live objects (in a scene, not a prefab, not destroyed), inactive ones included.
        public static List<GameObject> FindAll(string name) => Engine.LiveObjects().FindAll(go => go.name == name);
        public static GameObject Find(string name) => FindAll(name).Find(go => true);
        public static List<T> FindObjectsOfType<T>(bool includeInactive = true) => Engine.FindObjectsOfType<T>(includeInactive);

        // OnDrawGizmos on the behaviours of one hierarchy, prefab or not (Gizmos color / matrix reset before each).
        public static void DrawGizmos(GameObject root)
        {
            DrawGizmosOf(root);
            foreach (var ch in root.transform.m_Children) DrawGizmos(ch.gameObject);
        }
        static void DrawGizmosOf(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour) { Gizmos.Reset(); Engine.CallMessage(c, "OnDrawGizmos"); }
        }
    }
}

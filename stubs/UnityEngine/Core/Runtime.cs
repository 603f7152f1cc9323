// Stand-in for Unity's Time, Input, Random, Debug, Application, Cursor and LayerMask, fed by the Engine's frame loop
// and by the host (Input.PressButton / Input.SetAxis).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        internal static int frameCount;

        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Each frame advances by the fixed Engine.FrameStep times timeScale, not by the measured
        /// wall time Unity uses.
        /// </summary>
        public static float deltaTime { get; private set; } = Engine.FrameStep;
        public static float unscaledDeltaTime => Engine.FrameStep;
        public static float time => (float)timeD;

        internal static void BeginFrame() => deltaTime = Engine.FrameStep * timeScale;

        internal static void EndFrame()
        {
            timeD += deltaTime;
            unscaledTimeD += Engine.FrameStep;
            frameCount++;
        }

        internal static void Reset()
        {
            timeD = unscaledTimeD = 0;
            frameCount = 0;
            timeScale = 1f;
            deltaTime = Engine.FrameStep;
        }
    }

    public static class Input
    {
        static readonly HashSet<string> pressed = new(), down = new();
        static readonly Dictionary<string, float> axes = new();

        // Host: the button is down during exactly the next frame.
        public static void PressButton(string name) => pressed.Add(name);
        // Host: the axis keeps this value until set again.
        public static void SetAxis(string name, float value) => axes[name] = value;

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        /// <summary>
        /// Unity smooths GetAxis and throws on axis names that are not set up. Here both calls
        /// return the host's value unchanged, or 0.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        internal static void BeginFrame() { down.UnionWith(pressed); pressed.Clear(); }
        internal static void EndFrame() => down.Clear();
        internal static void Reset() { pressed.Clear(); down.Clear(); axes.Clear(); }
    }

    // Xorshift128 seeded from one integer, so a run repeats after InitState.
    public static class Random
    {
        static uint x, y, z, w;

        static Random() => InitState(Environment.TickCount);

        public static void InitState(int seed)
        {
            x = (uint)seed;
            y = x * 1812433253u + 1;
            z = y * 1812433253u + 1;
            w = z * 1812433253u + 1;
        }

        static uint Next()
        {
            uint t = x ^ (x << 11);
            (x, y, z) = (y, z, w);
            return w = w ^ (w >> 19) ^ t ^ (t >> 8);
        }

        public static float value => (Next() & 0x7FFFFF) / 8388607f;
        public static float Range(float minInclusive, float maxInclusive) => (float)(minInclusive + ((double)maxInclusive - minInclusive) * value);
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : minInclusive + (int)(Next() % (uint)(maxExclusive - minInclusive));
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Print("[Error] " + message);
    }

    public static class Application
    {
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("EVRETO_DATA_PATH") is { Length: > 0 } p ? p
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Evreto");
        public static bool isPlaying => true;
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public struct LayerMask
    {
        // Unity's built-in layers; the layers a project defines take the user slots from 8 on, in the order first named.
        static readonly List<string> layers = new() { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

        /// <summary>
        /// An unknown name is appended and gets a new index here, where Unity returns -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            if (!layers.Contains(layerName)) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }
    }
}

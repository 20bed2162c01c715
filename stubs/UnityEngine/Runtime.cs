// Stand-in for the Unity engine: Time, Debug, Screen.
using System;

namespace UnityEngine
{
    /// <summary>Frame time set by EngineHost.Step: deltaTime is scaled by timeScale, unscaledDeltaTime is not.</summary>
    public static class Time
    {
        internal static double timeD, unscaledD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledD;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledD += dt;
            timeD += deltaTime;
        }

        internal static void Reset()
        {
            timeD = unscaledD = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    /// <summary>Writes to standard error only when the environment variable UNITY_LOG is 1.</summary>
    public static class Debug
    {
        static readonly bool on = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";

        static void Write(string kind, object message)
        {
            if (on) Console.Error.WriteLine(kind + message);
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }
}

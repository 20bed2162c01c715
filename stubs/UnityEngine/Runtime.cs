// Stand-in for the Unity engine: Time and Debug.
using System;

namespace UnityEngine
{
    /// <summary>Frame time set by EngineHost.Step. Nothing scales time, so deltaTime and unscaledDeltaTime are one.</summary>
    public static class Time
    {
        internal static double timeD;
        internal static int frameCount;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime => deltaTime;
        public static float unscaledTime => (float)timeD;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            deltaTime = dt;
            timeD += dt;
        }

        internal static void Reset()
        {
            timeD = 0;
            deltaTime = 0;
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
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }
}

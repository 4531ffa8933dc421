// Stand-in for the Unity engine: Time, Application, Input, Screen, Debug, Gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_fixedTime;
        static float s_delta, s_unscaledDelta;
        static bool s_inFixed;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        public static float time => (float)(s_inFixed ? s_fixedTime : s_time);
        public static float deltaTime => s_inFixed ? fixedDeltaTime : s_delta;
        public static float unscaledDeltaTime => s_unscaledDelta;

        internal static void BeginFrame(float seconds)
        {
            frameCount++;
            s_unscaledDelta = seconds;
            // deltaTime is not clamped here, while Unity caps it at Time.maximumDeltaTime.
            s_delta = seconds * timeScale;
            s_time += s_delta;
        }

        internal static bool NextFixedStep()
        {
            if (s_fixedTime + fixedDeltaTime > s_time + 1e-6) return false;
            s_fixedTime += fixedDeltaTime;
            s_inFixed = true;
            return true;
        }

        internal static void EndFixed() => s_inFixed = false;

        internal static void Reset()
        {
            s_time = s_fixedTime = 0; s_delta = s_unscaledDelta = 0; s_inFixed = false;
            timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Belarusian = 3, Chinese = 6, English = 10, Indonesian = 20, Japanese = 22,
        Korean = 23, Russian = 30, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage => EngineHost.Language;
        public static int targetFrameRate = -1;
        public static void OpenURL(string url) => EngineHost.s_urls.Add(url);
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineHost.s_keysDown.Contains(key);
    }

    public static class Screen
    {
        internal static int s_width = 1280, s_height = 720;
        public static int width => s_width;
        public static int height => s_height;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
        /// <summary>
        /// Draws nothing here, and neither do the Gizmos calls below; Unity draws these in the
        /// Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}

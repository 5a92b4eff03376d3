// Stand-in for UnityEngine's Application, RuntimePlatform, Screen and SystemInfo: a desktop player.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, IPhonePlayer, Android, WebGLPlayer }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "engine-data");
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string version => "1.0";
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Every URL the game opened, in order.</summary>
        public static readonly List<string> openedUrls = new List<string>();
        /// <summary>Set once the game asked to quit.</summary>
        public static bool quitRequested;

        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
            Console.WriteLine("[open url] " + url);
        }

        /// <summary>Sends OnApplicationQuit to the scripts; the host decides when to stop.</summary>
        public static void Quit()
        {
            quitRequested = true;
            EngineHost.SendMessageToAll("OnApplicationQuit");
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class SystemInfo
    {
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;
    }
}

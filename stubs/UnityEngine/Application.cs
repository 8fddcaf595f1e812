// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Facts about the running application. The game is an Android build with no network here.
    /// persistentDataPath comes from the environment variable GAME_PERSISTENT_DATA_PATH when set,
    /// else the folder "Game" in the user's local application data.
    /// </summary>
    public static class Application
    {
        #region Constants
        /// <summary>
        /// Environment variable that names the folder used as persistentDataPath.
        /// </summary>
        public const string PersistentDataPathVariable = "GAME_PERSISTENT_DATA_PATH";

        /// <summary>
        /// The bundle identifier of the Android build.
        /// </summary>
        private const string BundleIdentifier = "com.telratia.NorleRiaLunchBox";
        #endregion

        #region Fields
        private static readonly List<string> m_OpenedUrls = new List<string>();
        private static bool m_QuitRequested;
        private static NetworkReachability m_InternetReachability = NetworkReachability.NotReachable;
        #endregion

        #region Properties
        /// <summary>
        /// Always Android: the game is built for Android.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>
        /// True: the application is running.
        /// </summary>
        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>
        /// NotReachable, as there is no network here. A test may set another value to see how the game
        /// reacts; EngineLoop.Reset puts NotReachable back.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get { return m_InternetReachability; }
            set { m_InternetReachability = value; }
        }

        /// <summary>
        /// The folder for saved data: GAME_PERSISTENT_DATA_PATH when set, else
        /// LocalApplicationData/Game. Created if missing.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    string baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                    if (string.IsNullOrEmpty(baseFolder))
                    {
                        baseFolder = Path.GetTempPath();
                    }
                    path = Path.Combine(baseFolder, "Game");
                }
                path = Path.GetFullPath(path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// A "cache" folder inside persistentDataPath, created if missing.
        /// </summary>
        public static string temporaryCachePath
        {
            get
            {
                string path = Path.Combine(persistentDataPath, "cache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The folder of the running program.
        /// </summary>
        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
        }

        /// <summary>
        /// The StreamingAssets folder beside the running program.
        /// </summary>
        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        /// <summary>
        /// The build's bundle identifier (player settings in the engine): the one the game's own
        /// AppLauncher names, com.telratia.NorleRiaLunchBox.
        /// </summary>
        public static string identifier
        {
            get { return BundleIdentifier; }
        }

        /// <summary>
        /// URLs passed to OpenURL (for tests).
        /// </summary>
        public static List<string> OpenedUrls
        {
            get { return m_OpenedUrls; }
        }

        /// <summary>
        /// True once Quit was called (for the player and tests).
        /// </summary>
        public static bool IsQuitRequested
        {
            get { return m_QuitRequested; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// No browser here: logs the URL and records it in OpenedUrls.
        /// </summary>
        public static void OpenURL(string url)
        {
            m_OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        /// <summary>
        /// Saves PlayerPrefs and marks the application as quitting (the player stops its loop).
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            m_QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        /// <summary>
        /// Clears the records kept for tests (for EngineLoop.Reset).
        /// </summary>
        internal static void ResetState()
        {
            m_OpenedUrls.Clear();
            m_QuitRequested = false;
            m_InternetReachability = NetworkReachability.NotReachable;
        }
        #endregion
    }
}

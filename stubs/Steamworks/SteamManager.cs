// Stand-in for Steamworks.NET's SteamManager: starts the stand-in Steam API and runs its callbacks each frame.
using UnityEngine;

namespace Steamworks
{
    public class SteamManager : MonoBehaviour
    {
        private static SteamManager s_instance;
        private bool m_bInitialized;

        // Made on first use; Unity's == makes a destroyed manager count as missing, so it is made again.
        public static bool Initialized
        {
            get
            {
                if (s_instance == null)
                    new GameObject("SteamManager").AddComponent<SteamManager>().Setup();
                return s_instance.m_bInitialized;
            }
        }

        private void Awake()
        {
            Setup();
        }

        // Runs from Awake, or at once when Awake is deferred (an object added while a scene is built).
        private void Setup()
        {
            if (ReferenceEquals(s_instance, this))
                return;
            if (s_instance != null)
            {
                Destroy(gameObject);
                return;
            }
            s_instance = this;
            DontDestroyOnLoad(gameObject);
            m_bInitialized = SteamAPI.Init();
        }

        private void Update()
        {
            if (m_bInitialized)
                SteamAPI.RunCallbacks();
        }

        private void OnDestroy()
        {
            if (!ReferenceEquals(s_instance, this))
                return;
            s_instance = null;
            if (m_bInitialized)
                SteamAPI.Shutdown();
            m_bInitialized = false;
        }
    }
}

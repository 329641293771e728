// Stand-in for the Steam client library (Steamworks), written from the game's calls: no real Steam.
// The component the game adds to bring Steam up: Init in Awake, callbacks each Update, Shutdown in OnDestroy.
using UnityEngine;
using Steamworks;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; internal set; }

    private void Awake() { Initialized = SteamAPI.Init(); }

    private void Update() { if (Initialized) SteamAPI.RunCallbacks(); }

    private void OnDestroy()
    {
        if (!Initialized) return;
        SteamAPI.Shutdown();
        Initialized = false;
    }
}

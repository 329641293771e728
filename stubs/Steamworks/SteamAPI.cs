// Stand-in for the Steam client library (Steamworks), written from the game's calls: no real Steam.
// Init always succeeds; queued callback results are delivered on a later RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    internal interface ICallbackSink { void Deliver(object result); }

    public static class SteamAPI
    {
        internal static bool initialized;
        internal static readonly List<ICallbackSink> registered = new List<ICallbackSink>();
        private static readonly Queue<object> pending = new Queue<object>();

        public static bool Init() { initialized = true; return true; }

        // Stored achievements and stats stay, as they would on the Steam servers; pending results are dropped.
        public static void Shutdown() { initialized = false; pending.Clear(); }

        // Delivers each result queued before this call to every registered Callback of its type.
        public static void RunCallbacks()
        {
            if (!initialized) return;
            for (int n = pending.Count; n > 0 && pending.Count > 0; n--)
            {
                object result = pending.Dequeue();
                foreach (ICallbackSink sink in registered.ToArray()) sink.Deliver(result);
            }
        }

        internal static void Post(object result) => pending.Enqueue(result);

        // For tests: forget everything (achievements, stats, store count, callbacks) and shut down.
        public static void Reset()
        {
            Shutdown();
            registered.Clear();
            SteamUserStats.Clear();
            SteamManager.Initialized = false;
        }
    }

    public class Callback<T> : ICallbackSink, IDisposable
    {
        public delegate void DispatchDelegate(T param);
        private readonly DispatchDelegate func;

        private Callback(DispatchDelegate func) { this.func = func; }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var cb = new Callback<T>(func);
            SteamAPI.registered.Add(cb);
            return cb;
        }

        public void Unregister() => SteamAPI.registered.Remove(this);
        public void Dispose() => Unregister();

        void ICallbackSink.Deliver(object result)
        {
            if (result is T value) func?.Invoke(value);
        }
    }
}

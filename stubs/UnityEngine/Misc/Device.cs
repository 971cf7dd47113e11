// Stand-in for Unity's legacy Profiler, QualitySettings, the Android Java bridge and iOS's Device (not Unity's code). This is a
// desktop player: Java objects can be made and called, calls do nothing and typed calls return default(T).
using System;

namespace UnityEngine
{
    /// <summary>The legacy UnityEngine.Profiler: the mono heap's size is the memory the process holds (its working set), above the heap in use.</summary>
    public static class Profiler
    {
        public static bool enabled { get; set; }
        public static uint GetMonoHeapSize() { return (uint)Math.Min(uint.MaxValue, System.Diagnostics.Process.GetCurrentProcess().WorkingSet64); }
    }

    public static class QualitySettings
    {
        public static int masterTextureLimit { get; set; }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.iOS
{
    /// <summary>iOS's store-review prompt: there is none on this player.</summary>
    public static class Device
    {
        public static bool RequestStoreReview() { return false; }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}

// Stands in for the engine: native arrays over managed ones, and the switches of leak detection, the job debugger and Burst.
using System;

namespace Unity.Collections
{
    public enum Allocator { Invalid = 0, None = 1, Temp = 2, TempJob = 3, Persistent = 4 }
    public enum NativeLeakDetectionMode { Disabled = 1, Enabled = 2, EnabledWithStackTrace = 3 }

    public static class NativeLeakDetection
    {
        public static NativeLeakDetectionMode Mode { get; set; } = NativeLeakDetectionMode.Enabled;
    }

    public struct NativeArray<T> : IDisposable where T : struct
    {
        private T[] items;

        public NativeArray(int length, Allocator allocator) => items = new T[length];
        public NativeArray(T[] array, Allocator allocator) => items = (T[])array.Clone();

        public int Length => items?.Length ?? 0;
        public T this[int index] { get => items[index]; set => items[index] = value; }
        public T[] ToArray() => (T[])items.Clone();
        /// <summary>
        /// Disposing twice passes silently here, and a disposed array reports Length 0, whereas
        /// Unity's safety checks throw ObjectDisposedException on use after dispose.
        /// </summary>
        public void Dispose() => items = null;
    }
}

namespace Unity.Jobs.LowLevel.Unsafe
{
    public static class JobsUtility
    {
        public static bool JobDebuggerEnabled { get; set; } = true;
    }
}

namespace Unity.Burst
{
    public static class BurstCompiler
    {
        public static BurstCompilerOptions Options { get; } = new BurstCompilerOptions();
    }

    public sealed class BurstCompilerOptions
    {
        internal BurstCompilerOptions() { }
        public bool EnableBurstSafetyChecks { get; set; } = true;
    }
}

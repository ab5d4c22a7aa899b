/*
 * Reads the Burst compiler options once at startup, after Unity loads assemblies.
 */
using UnityEngine;

internal static class BurstOptionsInitializer
{
    /// <summary>
    /// Unity invokes this automatically, so no code needs to call it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterAssembliesLoaded)]
    static void Initialize()
    {
        Unity.Burst.BurstCompilerOptions options = Unity.Burst.BurstCompiler.Options;
    }
}

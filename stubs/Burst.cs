// Stand-in for Unity's Burst package: nothing is compiled; the options are only read.
namespace Unity.Burst {
    public class BurstCompilerOptions { }

    public static class BurstCompiler {
        public static BurstCompilerOptions Options { get; } = new BurstCompilerOptions();
    }
}

using System.Runtime.CompilerServices;

// The engine stand-in is one static, single-threaded scene: tests take turns with it.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

internal static class TestRun
{
    // Each run keeps its PlayerPrefs in a folder of its own.
    [ModuleInitializer]
    internal static void Init() =>
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")));
}

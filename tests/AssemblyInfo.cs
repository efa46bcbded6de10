using System.Reflection;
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

internal static class Serialized
{
    // Sets a [SerializeField] as the Inspector would, on the object's class or a base class.
    internal static void Set(object target, string field, object value)
    {
        var type = target.GetType();
        while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) == null)
            type = type.BaseType;
        type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}

using System.Runtime.CompilerServices;
using ValteTor.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValteTor.Tests;

/// <summary>
/// The program's settings and folders are process-wide: every test runs on one temporary data
/// folder, set before Setting.Instance is first read.
/// </summary>
internal static class TestSetup
{
    public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ValteTor.Tests", Guid.NewGuid().ToString("N"));

    [ModuleInitializer]
    internal static void Initialize()
    {
        Directory.CreateDirectory(DataFolder);
        AppSetting.Instance.UserDataFolder = DataFolder;
    }
}

/*
 * Checks how Setting loads: defaults when no file exists, values read from the JSON setting file
 * under the user data folder, and Save writing back what the next load reads. The test points
 * AppSetting.Instance.UserDataFolder at a folder of its own and restores the shared test data
 * folder in finally.
 */
using ValteTor.Core;
using Xunit;

namespace ValteTor.Tests;

public class SettingTests
{
    [Fact]
    public void Setting_GivesDefaultsWithoutFile_LoadsSettingJson_AndSaveWritesChangesBack()
    {
        AppSetting.Instance.UserDataFolder = Path.Combine(TestSetup.DataFolder, "settings");
        try
        {
            var defaults = NewSetting().AIService;
            Assert.Equal(AIServiceVendorKind.None, defaults.Vendor);
            Assert.Equal("", defaults.ApiKey + defaults.ServiceEndpoint);
            Assert.Equal(10, defaults.SearchResultNumber);

            var path = FolderFileProvider.Instance.SettingFilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            // Vendor 1 is read as OpenAI. IsUseInferenceModel is not in the file, so it keeps its
            // default of false.
            File.WriteAllText(path, """{ "Vendor": 1, "ApiKey": "file-key", "ServiceEndpoint": "http://127.0.0.1:5005", "IsUseLightweightModel": true }""");
            var loaded = NewSetting().AIService;
            Assert.Equal(AIServiceVendorKind.OpenAI, loaded.Vendor);
            Assert.Equal("file-key", loaded.ApiKey);
            Assert.Equal("http://127.0.0.1:5005", loaded.ServiceEndpoint);
            Assert.True(loaded.IsUseLightweightModel);
            Assert.False(loaded.IsUseInferenceModel);

            // The program's one Setting writes to its own data folder; the next start reads it back.
            AppSetting.Instance.UserDataFolder = TestSetup.DataFolder;
            Directory.CreateDirectory(FolderFileProvider.Instance.DataFolderPath);
            Setting.Instance.AIService.UserDefined1Prompt = "saved prompt";
            Setting.Instance.Save();
            Assert.Equal("saved prompt", NewSetting().AIService.UserDefined1Prompt);
            // Deletes the saved file so that later loads start from the defaults again.
            File.Delete(FolderFileProvider.Instance.SettingFilePath);
        }
        finally
        {
            AppSetting.Instance.UserDataFolder = TestSetup.DataFolder;
        }
    }

    /// <summary>
    /// Creates a Setting through its non-public constructor, so each call loads fresh from the
    /// current folder instead of reusing Setting.Instance.
    /// </summary>
    private static Setting NewSetting() => (Setting)Activator.CreateInstance(typeof(Setting), nonPublic: true)!;
}

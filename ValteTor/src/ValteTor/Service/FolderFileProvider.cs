/*
 * Computes the folder and file paths the app uses, all under a fixed folder in the user's roaming
 * application-data directory. Outputs, Inputs/docs and the license file sit at its root, while
 * settings, prompts, roles and news sit under data. Each property rebuilds its path on every read
 * and never creates anything, so callers must create folders themselves.
 */
using ValteTor.Core.License;
using System;
using System.Linq;

namespace ValteTor.Service;

public static class FolderFileProvider
{
    public const string SPEECH_FILE_NAME = "speech.mp3";
    public const string OPEN_FILE_DIALOG_FILTER = "Text files (*.txt)|*.txt";

    const string INPUT_FOLDER_NAME = "Inputs";
    const string OUTPUT_FOLDER_NAME = "Outputs";
    const string DOCUMENTS_FOLDER_NAME = "docs";
    const string DATA_DIRECTORY_NAME = "data";
    const string NEWS_DIRECTORY_NAME = "news";

    const string SETTING_FILE_NAME = "setting.json";
    const string PROMPT_FILE_NAME = "prompt.json";
    const string PROMPT_ROLE_FILE_NAME = "prompt_role.json";
    const string LICENSE_FILE_NAME = "license.json";

    public static VersionKind Version;

    public static string OutputFolderPath
    {
        get
        {
            return Path.Join(ApplicationFolderPath, OUTPUT_FOLDER_NAME);
        }
    }

    public static string LicenseFilePath =>
        Path.Join(ApplicationFolderPath, LICENSE_FILE_NAME);

    static string ApplicationFolderPath
    {
        get
        {
            var userDirPath =
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // If application data lives at R, this returns R\ValteTor Giant Step, and
            // NewsFolderPath becomes R\ValteTor Giant Step\data\news.
            return Path.Join(userDirPath,
                "ValteTor Giant Step");
        }
    }

    static string DataFolderPath =>
        Path.Join(ApplicationFolderPath, DATA_DIRECTORY_NAME);

    public static string NewsFolderPath =>
        Path.Join(DataFolderPath, NEWS_DIRECTORY_NAME);

    /// <summary>
    /// Combine and Join give the same result here, because every part is a relative constant.
    /// </summary>
    public static string DocumentsFolderPath =>
        Path.Combine(ApplicationFolderPath, INPUT_FOLDER_NAME, DOCUMENTS_FOLDER_NAME);

    public static string SettingFilePath =>
        Path.Join(DataFolderPath, SETTING_FILE_NAME);

    public static string PromptFilePath =>
        Path.Join(DataFolderPath, PROMPT_FILE_NAME);

    public static string PromptRoleFilePath =>
        Path.Join(DataFolderPath, PROMPT_ROLE_FILE_NAME);
}

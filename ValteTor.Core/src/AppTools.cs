/*
 * Provides small app-wide helpers: Markdown-to-HTML rendering with special cases for action lines
 * and XML, a shared cancellation token that can be reset, path building for the app's folders, and
 * model flags tied to the shared settings. Every path in FolderFileProvider is built from
 * ApplicationFolderPath. That value depends on the static Version field and the user data folder
 * setting, so set both before reading any path.
 */
using Markdig;
using System.Threading;
using System.Xml;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace ValteTor.Core;

public static class MarkdownConverter
{
    private static readonly MarkdownPipeline Pipeline = new MarkdownPipelineBuilder().UseAdvancedExtensions().Build();

    /// <summary>
    /// Input starting with the action prefix is wrapped in a span. Well-formed XML goes into a
    /// fenced code block so it shows as escaped code. Anything else renders as ordinary Markdown. A
    /// null input throws at StartsWith.
    /// </summary>
    public static string ConvertMarkdownToHtml(string markdown)
    {
        if (markdown.StartsWith("[Action]:"))
        {
            markdown = $"<span>{markdown}</span>";
        }
        else if (IsXml(markdown))
        {
            markdown = $"```\n{markdown}\n```";
        }

        return Markdown.ToHtml(markdown, Pipeline);
    }

    /// <summary>
    /// Returns true only when the whole string parses as one XML document; plain prose, empty text
    /// or several root elements make LoadXml throw, giving false.
    /// </summary>
    private static bool IsXml(string markdown)
    {
        try
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(markdown);
            return true;
        }
        catch (XmlException)
        {
            // Not valid XML, or cannot be parsed
            return false;
        }
    }
} 

public static class CancellationTokenProvider
{
    private static CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

    public static CancellationToken Provide() => _cancellationTokenSource.Token;

    /// <summary>
    /// Cancels every token handed out so far, then swaps in a fresh source; callers must call
    /// Provide again afterwards to get a token that is not already cancelled.
    /// </summary>
    public static void Cancel()
    {
        _cancellationTokenSource.Cancel();
        _cancellationTokenSource = new CancellationTokenSource();
    }
}

public class FolderFileProvider
{
    public static readonly FolderFileProvider Instance = new FolderFileProvider();

    public const string OPEN_FILE_DIALOG_FILTER = "Text files (*.txt)|*.txt";
    private const string DATA_FOLDER_NAME = "data";
    private const string INPUT_FOLDER_NAME = "Inputs";
    private const string OUTPUT_FOLDER_NAME = "Outputs";
    private const string DOCUMENTS_FOLDER_NAME = "docs";
    private const string DIALOG_FOLDER_NAME = "dialog";
    private const string SETTING_FILE_NAME = "setting.json";
    private const string LICENSE_FILE_NAME = "license.json";
    private const string PROMPT_FILE_NAME = "prompt.json";
    private const string LOG_FILE_NAME = "log.txt";

    public static License.VersionKind Version;
    public string LicenseFilePath => Path.Join(Instance.ApplicationFolderPath, LICENSE_FILE_NAME);
    public string OutputFolderPath => Path.Join(ApplicationFolderPath, OUTPUT_FOLDER_NAME);
    public string InputFolderPath => Path.Join(ApplicationFolderPath, INPUT_FOLDER_NAME);
    public string DocumentsFolderPath => Path.Combine(ApplicationFolderPath, INPUT_FOLDER_NAME, DOCUMENTS_FOLDER_NAME);
    private string ApplicationDataFolderPath => AppSetting.Instance.UserDataFolder ?? Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
    public string ApplicationFolderPath
    {
        get
        {
            // When the data folder setting is null, the root is the user's roaming application
            // data. For example, with Version Free, SettingFilePath is that root, then the
            // free-edition folder name, then data/setting.json.
            string folderName = Version == License.VersionKind.Free ? "My AI Elrilix" : "ValteTor Titan";
            return Path.Join(ApplicationDataFolderPath, folderName);
        }
    }
    public string DataFolderPath => Path.Join(ApplicationFolderPath, DATA_FOLDER_NAME);
    public string SettingFilePath => Path.Join(DataFolderPath, SETTING_FILE_NAME);
    public string DialogFolderPath => Path.Join(OutputFolderPath, DIALOG_FOLDER_NAME);
    public string PromptFilePath => Path.Join(DataFolderPath, PROMPT_FILE_NAME);
    public string LogFilePath => Path.Join(DataFolderPath, LOG_FILE_NAME);
}
public static class ModelSetting
{
    /// <summary>
    /// The first three flags pass straight through to the AI service section of the shared
    /// settings; IsUsePremiumModel lives only in this class's own static storage.
    /// </summary>
    public static bool IsUseLightweightModel { get => Setting.Instance.AIService.IsUseLightweightModel; set => Setting.Instance.AIService.IsUseLightweightModel = value; }
    public static bool IsUseInferenceModel { get => Setting.Instance.AIService.IsUseInferenceModel; set => Setting.Instance.AIService.IsUseInferenceModel = value; }
    public static bool IsUsePreviewModel { get => Setting.Instance.AIService.IsUsePreviewModel; set => Setting.Instance.AIService.IsUsePreviewModel = value; }
    public static bool IsUsePremiumModel { get; set; }
}

public class Dialog(string topic)
{
    public string Topic { get; set; } = topic;
}

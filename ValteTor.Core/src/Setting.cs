/*
 * Holds the program-wide settings object. Its private constructor runs once, on the first use of
 * Instance, and reads the AI service settings from the settings file path that FolderFileProvider
 * gives, or keeps the defaults when there is no file. Save writes only that AI service part back
 * as indented JSON. IsValidApiKey checks a key with a real request for one vendor and accepts the
 * key of every other vendor without a call.
 */
using System.Net.Http.Headers;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Unicode;

namespace ValteTor.Core;

public class Setting
{
    [JsonIgnore]
    public static readonly Setting Instance = new Setting();
    /// <summary>
    /// Save writes only AIService, so this value is never stored and is 50 again on each start.
    /// </summary>
    public float SilenceThreshold { get; set; } = 50.0f;

    private readonly JsonSerializerOptions _jsonSerializerOptions;
    public readonly AIServiceSetting AIService;

    private readonly string _settingFilePath;

    /// <summary>
    /// Private, so Instance is the only object. A malformed settings file makes this constructor
    /// throw, and so the first access to Setting fails.
    /// </summary>
    private Setting()
    {
        AIService = new AIServiceSetting();
        var encoderSettings = new TextEncoderSettings();
        encoderSettings.AllowRange(UnicodeRanges.All);
        _jsonSerializerOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            Encoder = JavaScriptEncoder.Create(encoderSettings)
        };
        _settingFilePath = FolderFileProvider.Instance.SettingFilePath;
        if (File.Exists(_settingFilePath))
        {
            // 設定ファイルが存在する場合は読み込む
            var jsonString = File.ReadAllText(_settingFilePath);
            // A file that holds the JSON literal null gives defaults. Properties missing from the
            // file keep their initializer values, for example SearchResultNumber stays 10.
            AIService = JsonSerializer.Deserialize<AIServiceSetting>(jsonString, _jsonSerializerOptions) ?? new AIServiceSetting();
        }
    }

    public void Save()
    {
        string jsonString = JsonSerializer.Serialize(Instance.AIService, _jsonSerializerOptions);
        // Overwrites the whole file each time.
        File.WriteAllText(_settingFilePath, jsonString);
    }

    public bool IsValidApiKey(AIServiceVendorKind vendor, string apiKey)
    {
        switch (vendor)
        {
            case AIServiceVendorKind.Upstage:
                return IsValidUpstageApiKey(apiKey);
            default:
                return true;
        }
    }

    private bool IsValidUpstageApiKey(string apiKey)
    {
        using (var httpClient = new HttpClient())
        {
            // ProvideHost trims a trailing slash from ServiceEndpoint, so the path below is not
            // joined with a double slash.
            string url = AIService.ProvideHost("https://api.upstage.ai") + "/v1/solar/chat/completions";
            string requestJson = """
        {
            "model": "solar-1-mini-chat",
            "messages": [
                {
                    "role": "system",
                    "content": "You are a helpful assistant."
                },
                {
                    "role": "user",
                    "content": "Hello!"
                }
            ],
            "stream": true
        }
        """;
            // リクエストヘッダーの設定
            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // リクエストボディの設定
            var json = new StringContent(requestJson, Encoding.UTF8, "application/json");

            // リクエストの送信
            var response = httpClient.PostAsync(url, json).GetAwaiter().GetResult();

            // レスポンスの確認
            if (response.IsSuccessStatusCode)
            {
                return true;
            } else
            {
                // Any non-success status, not only a rejected key, counts as invalid. A failure to
                // connect throws out of PostAsync instead of returning false.
                return false;
            }
        }
    }
}

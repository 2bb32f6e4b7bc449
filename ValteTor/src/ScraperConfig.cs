using System.Collections.Generic;
using System.Net;

/// <summary>
/// 웹 스크래퍼 설정을 나타내는 클래스
/// </summary>
public class ScraperConfig
{
    public int MaxDepth { get; set; } = 2; // 최대 재귀 깊이
    public int HttpTimeoutSeconds { get; set; } = 10; // HTTP 타임아웃
    public int MaxRetryAttempts { get; set; } = 5; // 최대 재시도 횟수
    public int RequestDelayMs { get; set; } = 1000; // 요청 간 대기 시간 (ms)
    public string? DisplayTextOverMessage { get; set; }
    public string UserAgent { get; set; } = "Mozilla/5.0"; // User-Agent
    public int ChromeTimeoutSeconds { get; set; } = 15; // Chrome 드라이버 타임아웃 시간
    public int WebDriverWaitSeconds { get; set; } = 10; // WebDriver 대기 시간
    public int MaxConcurrentRequests { get; set; } = 5; // 최대 동시 요청 수
    public List<HttpStatusCode> RetriableErrors { get; set; } = new List<HttpStatusCode>
    {
        HttpStatusCode.RequestTimeout, // 타임아웃은 재시도 가능
        HttpStatusCode.InternalServerError, // 500은 재시도 가능
        HttpStatusCode.BadGateway, // 502는 재시도 가능
        HttpStatusCode.GatewayTimeout // 504는 재시도 가능
    };
    public List<string> ExcludedKeywords { get; set; } = new List<string>(); // 제외할 키워드 리스트

    /// <summary>
    /// 설정값의 유효성 검사 메서드
    /// </summary>
    public void Validate()
    {
        if (MaxDepth <= 0) throw new ArgumentException("MaxDepth must be greater than 0");
        if (HttpTimeoutSeconds <= 0) throw new ArgumentException("HttpTimeoutSeconds must be greater than 0");
        if (MaxRetryAttempts < 0) throw new ArgumentException("MaxRetryAttempts must be non-negative");
        if (RequestDelayMs < 0) throw new ArgumentException("RequestDelayMs must be non-negative");
        if (string.IsNullOrWhiteSpace(UserAgent)) throw new ArgumentException("UserAgent must not be empty");
        if (ChromeTimeoutSeconds <= 0) throw new ArgumentException("ChromeTimeoutSeconds must be greater than 0");
        if (WebDriverWaitSeconds <= 0) throw new ArgumentException("WebDriverWaitSeconds must be greater than 0");
        if (MaxConcurrentRequests <= 0) throw new ArgumentException("MaxConcurrentRequests must be greater than 0");
    }
}

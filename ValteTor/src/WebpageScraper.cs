using System.Collections.Concurrent;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using ValteTor.Service;
using HtmlAgilityPack;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using Polly;
using Polly.Retry;

/// <summary>
/// 웹페이지 스크래퍼 클래스로, 링크를 재귀적으로 따라가며 텍스트 데이터를 수집
/// </summary>
public class WebpageScraper
{
    private const int MAX_DISPLAY_TEXT_LENGTH = 10000; // 화면에 표시할 최대 텍스트 길이

    private readonly ScraperConfig _config; // 스크래퍼 설정
    private readonly HttpClient _httpClient; // HttpClient 인스턴스
    private readonly AsyncRetryPolicy<HttpResponseMessage> _retryPolicy; // 재시도 정책
    private readonly StringBuilder _stringBuilder; // 성능 향상을 위해 StringBuilder 사용
    private readonly SemaphoreSlim _semaphore; // 동시 요청 제한을 위한 세마포어
    private readonly ConcurrentDictionary<string, string> _cache; // 캐시 저장소
    private readonly RobotsTxtParser _robotsTxtParser; // Robots.txt 파서

    public WebpageScraper(ScraperConfig config)
    {
        _config = config ?? throw new ArgumentNullException(nameof(config));
        _config.Validate();

        _stringBuilder = new StringBuilder();
        _semaphore = new SemaphoreSlim(_config.MaxConcurrentRequests); // 동시 요청 제한
        _cache = new ConcurrentDictionary<string, string>(); // 캐시 저장소 초기화
        _robotsTxtParser = new RobotsTxtParser(_config.UserAgent); // Robots.txt 파서 초기화

        _httpClient = new HttpClient
        {
            Timeout = TimeSpan.FromSeconds(_config.HttpTimeoutSeconds)
        };
        _httpClient.DefaultRequestHeaders.UserAgent.ParseAdd(_config.UserAgent);

        _retryPolicy = Policy
            .HandleResult<HttpResponseMessage>(resp => _config.RetriableErrors.Contains(resp.StatusCode))
            .WaitAndRetryAsync(_config.MaxRetryAttempts, retryAttempt =>
                TimeSpan.FromSeconds(Math.Pow(2, retryAttempt))); // 지수 백오프 방식
    }

    /// <summary>
    /// 주어진 URL부터 링크를 따라가며 HTML 문서를 재귀적으로 파싱하고 텍스트를 추출
    /// </summary>
    public async Task ScrapeAsync(string url, int currentDepth, ConcurrentDictionary<string, bool> visitedUrls)
    {
        if (currentDepth > _config.MaxDepth || !visitedUrls.TryAdd(url, true))
        {
            return;
        }

        if (!await _robotsTxtParser.IsAllowedAsync(url)) //robots.txt 규칙 확인
        {
            return; // 허가되지 않은 경우 중단
        }

        try
        {
            WebScraperResult webScraperResult;
            await _semaphore.WaitAsync(); // 세마포어를 사용하여 동시 요청 제한
            try
            {
                webScraperResult = await GetContentAsync(url); // 페이지 내용 가져오기
            }
            finally
            {
                _semaphore.Release(); // 리소스 해제
            }

            if (!webScraperResult.Success)
                return;

            var document = new HtmlDocument();

            document.LoadHtml(webScraperResult.Content);

            // 요청 간 딜레이
            await Task.Delay(_config.RequestDelayMs);

            // 텍스트 추출
            ExtractText(document);

            // 링크 파싱하여 재귀 호출
            await ScrapeLinksAsync(url, document, currentDepth, visitedUrls);
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error scraping {url}: {ex.Message}");
        }
    }

    /// <summary>
    /// 링크 요소를 가져와 재귀적으로 처리하는 함수
    /// </summary>
    private async Task ScrapeLinksAsync(string baseUrl, HtmlDocument document, int currentDepth, ConcurrentDictionary<string, bool> visitedUrls)
    {
        var linkNodes = document.DocumentNode.SelectNodes("//a[@href]");
        if (linkNodes == null) return;

        await Task.WhenAll(linkNodes
            .Select(node => node.GetAttributeValue("href", string.Empty)) // 'href' 속성 추출
            .Where(link => Uri.IsWellFormedUriString(link, UriKind.RelativeOrAbsolute)) // 유효성 확인
            .Distinct() // 중복 제거
            .Select(link => new Uri(new Uri(baseUrl), link).AbsoluteUri) // 상대 경로를 절대 경로로 변환
            .Select(absoluteUrl => ScrapeAsync(absoluteUrl, currentDepth + 1, visitedUrls))); // 비동기 호출
    }

    /// <summary>
    /// HTML 문서에서 텍스트 추출
    /// XPath: "//p | //article | //section | //main"
    ///   - 결과: <p> 태그, <article> 태그, <section> 태그, <main> 태그 요소를 모두 선택
    /// </summary>
    private void ExtractText(HtmlDocument document)
    {
        var textNodes = document.DocumentNode.SelectNodes("//p | //article | //section | //main");
        if (textNodes == null) return;

        var extractedTextBuilder = new StringBuilder();

        foreach (var node in textNodes)
        {
            if (node.Ancestors().Any(textNodes.Contains)) continue; // 이미 선택된 상위 요소에 포함된 노드는 건너뜀

            // 텍스트 노드만 필터링하여 텍스트 추출
            var rawText = string.Join(" ", node
                .DescendantsAndSelf()
                .Where(n => n.NodeType == HtmlNodeType.Text)
                .Select(n => n.InnerText.Trim()));

            // 텍스트 정리 및 필터링
            var cleanedText = CleanAndFilterText(rawText);

            if (!string.IsNullOrWhiteSpace(cleanedText))
            {
                extractedTextBuilder.AppendLine(cleanedText);
            }
        }

        // 공백을 하나로 정리
        var formattedText = Regex.Replace(extractedTextBuilder.ToString().Trim(), @"\s+", " ");

        if (!string.IsNullOrWhiteSpace(formattedText))
        {
            lock (_stringBuilder) // 여러 페이지가 동시에 추가하므로 잠금
            {
                _stringBuilder.Append(formattedText);
                _stringBuilder.Append(Environment.NewLine); // 문서 간의 구분을 위해 줄바꿈 추가
            }
        }
    }

    /// <summary>
    /// 텍스트 정리 및 필터링
    /// </summary>
    private string CleanAndFilterText(string text)
    {
        text = WebUtility.HtmlDecode(text);
        text = Regex.Replace(text, @"\s+", " ").Trim();

        // 문장 단위로 나누기
        var sentences = Regex.Split(text, @"(?<=[.!?])\s+")
                             .Where(IsPotentialSentence) // 조건 확인
                             .ToList();

        return string.Join(" ", sentences); // 문장 사이 한 칸의 띄어쓰기
    }

    /// <summary>
    /// 문장 유효성 확인하여 필터링
    /// </summary>
    private bool IsPotentialSentence(string text)
    {
        if (text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Length < 3) return false; // 너무 짧음
        string endPunctuation = ".!?";
        if (!endPunctuation.Contains(text[^1])) return false; // 문장 끝에 마침표, 물음표, 느낌표가 있어야 함
        return !_config.ExcludedKeywords.Any(keyword => text.Contains(keyword, StringComparison.OrdinalIgnoreCase)); // 제외 키워드 포함 여부 확인
    }

    /// <summary>
    /// 주어진 URL에서 HTML 콘텐츠를 가져옴
    /// </summary>
    private async Task<WebScraperResult> GetContentAsync(string url)
    {
        // 캐시 확인
        if (_cache.TryGetValue(url, out var cachedContent))
        {
            return new WebScraperResult
            {
                Success = true,
                Content = cachedContent,
                ContentType = "text/html"
            };
        }

        try
        {
            var uri = new Uri(url);
            if (uri.Scheme.ToUpperInvariant() != "HTTP" && uri.Scheme.ToUpperInvariant() != "HTTPS")
            {
                return new WebScraperResult
                {
                    Success = false,
                    Error = "Unknown URL protocol: " + uri.Scheme
                };
            }

            var response = await _retryPolicy.ExecuteAsync(async () => await _httpClient.GetAsync(uri));

            if (!response.IsSuccessStatusCode)
            {
                return await HandleBadResponseAsync(url, response); // 추가 처리 로직
            }

            var htmlContent = await response.Content.ReadAsStringAsync();

            // 캐시에 저장
            _cache[url] = htmlContent;

            return new WebScraperResult
            {
                Success = true,
                Content = htmlContent,
                ContentType = response.Content.Headers.ContentType?.MediaType
            };
        }
        catch (Exception ex)
        {
            return new WebScraperResult
            {
                Success = false,
                Error = ex.Message
            };
        }
    }

    /// <summary>
    /// 잘못된 응답에 대한 추가 처리
    /// </summary>
    private async Task<WebScraperResult> HandleBadResponseAsync(string url, HttpResponseMessage response)
    {
        // 동적 로딩된 컨텐츠 읽기 시도
        var dynamicContent = await ReadDynamicContentAsync(url);
        if (!string.IsNullOrEmpty(dynamicContent))
        {
            // 캐시에 저장
            _cache[url] = dynamicContent;
            return new WebScraperResult
            {
                Success = true,
                Content = dynamicContent,
                ContentType = "text/html"
            };
        }

        return new WebScraperResult
        {
            Success = false,
            Error = $"HTTP error, status code: {response.StatusCode}"
        };
    }

    /// <summary>
    /// 잘못된 응답 후 헤드리스 브라우저로 동적 콘텐츠를 읽음
    /// </summary>
    private async Task<string> ReadDynamicContentAsync(string url)
    {
        var options = new ChromeOptions();
        options.AddArgument("--headless");
        options.AddArgument("--disable-gpu");
        options.AddArgument($"--user-agent={_config.UserAgent}"); // User-Agent 설정
        using var driver = new ChromeDriver(options);
        driver.Manage().Timeouts().PageLoad = TimeSpan.FromSeconds(_config.ChromeTimeoutSeconds);
        await Task.Run(() => driver.Navigate().GoToUrl(url));
        var wait = new WebDriverWait(driver, TimeSpan.FromSeconds(_config.WebDriverWaitSeconds));

        // 본문 요소가 나타날 때까지 대기
        await Task.Run(() => wait.Until(d => d.FindElement(By.TagName("body"))));

        var bodyElement = driver.FindElement(By.TagName("body"));
        var dynamicContent = bodyElement?.Text ?? "본문을 찾을 수 없음";

        driver.Quit();
        return dynamicContent;
    }

    /// <summary>
    /// 스크래핑된 텍스트와 파일 경로를 반환, 길이 제한 초과 시 파일에 저장
    /// </summary>
    public async Task<(string DisplayText, string OriginalText)> GetScrapedTextAsync()
    {
        var scrapedText = _stringBuilder.ToString();
        string displayText;

        if (scrapedText.Length > MAX_DISPLAY_TEXT_LENGTH)
        {
            var filePath = await SaveToFileAsync(scrapedText); // 파일에 저장
            displayText = _config.DisplayTextOverMessage + $" File: {filePath}" + Environment.NewLine + Environment.NewLine +
                          scrapedText.Substring(0, MAX_DISPLAY_TEXT_LENGTH);
        }
        else
        {
            displayText = scrapedText;
        }

        return (displayText, scrapedText); // UI에서 표시할 텍스트와 원본 텍스트 반환
    }

    /// <summary>
    /// 스크래핑된 텍스트를 파일에 저장
    /// </summary>
    private async Task<string> SaveToFileAsync(string content)
    {
        string fileName = Path.Combine(ValteTor.Core.FolderFileProvider.Instance.OutputFolderPath, $"ScrapedText_{DateTime.Now:yyyyMMddHHmmss}.txt");
        await File.WriteAllTextAsync(fileName, content); // 비동기적으로 파일 쓰기
        return fileName; // 파일 경로 반환
    }
}

public class WebScraperResult
{
    public bool Success { get; set; }
    public string? Content { get; set; }
    public string? ContentType { get; set; }
    public string? Error { get; set; }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// 로봇 배제 표준(Robots Exclusion Protocol)에 따라 robots.txt를 파싱하여
/// 지정된 사용자 에이전트에 대해 URL 크롤링이 허가되는지 확인합니다.
/// 도메인별 disallow 규칙은 캐시하여 재사용합니다.
/// </summary>
public class RobotsTxtParser
{
    private readonly string _userAgent;
    private readonly ConcurrentDictionary<string, HashSet<string>> _disallowedPaths = new();

    public RobotsTxtParser(string userAgent)
    {
        _userAgent = userAgent;
    }

    /// <summary>
    /// 제공된 URL이 robots.txt 규칙에 따라 크롤링이 허가되는지 확인
    /// </summary>
    public async Task<bool> IsAllowedAsync(string url)
    {
        Uri uri = new(url);
        string robotsTxtUrl = uri.Scheme + "://" + uri.Authority + "/robots.txt";

        if (!_disallowedPaths.TryGetValue(uri.Host, out var disallowedPaths))
        {
            disallowedPaths = await ParseRobotsTxtAsync(robotsTxtUrl);
            _disallowedPaths[uri.Host] = disallowedPaths;
        }

        return !disallowedPaths.Any(path => uri.AbsolutePath.StartsWith(path));
    }

    /// <summary>
    /// robots.txt를 파싱하여 지정된 사용자 에이전트에 대한 disallow 규칙을 추출
    /// </summary>
    private async Task<HashSet<string>> ParseRobotsTxtAsync(string robotsTxtUrl)
    {
        HashSet<string> disallowedPaths = new();

        try
        {
            using var client = new HttpClient();
            var robotsTxt = await client.GetStringAsync(robotsTxtUrl);
            var lines = robotsTxt.Split('\n');

            bool applies = false;

            foreach (var line in lines)
            {
                string trimmedLine = line.Trim();
                if (trimmedLine.StartsWith("User-agent:", StringComparison.OrdinalIgnoreCase))
                {
                    applies = trimmedLine.Substring(11).Trim().Equals("*") ||
                              trimmedLine.Substring(11).Trim().Equals(_userAgent, StringComparison.OrdinalIgnoreCase);
                }
                else if (applies && trimmedLine.StartsWith("Disallow:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = trimmedLine.Substring(9).Trim();
                    if (!string.IsNullOrEmpty(path))
                    {
                        disallowedPaths.Add(path);
                    }
                }
            }
        }
        catch
        {
            // 실패 시 무시
        }

        return disallowedPaths;
    }
}

/*
 * Walks a date range one day at a time. For each day it downloads a news RSS search feed, keeps
 * only the items published that day, and turns each item's HTML description into plain lines. It
 * then writes the day's items as an indented JSON array, in a file named after the date.
 * FetchCryptoNews drives the loop and catches errors, FetchNewsForDate downloads and filters, and
 * SaveNewsToJson writes the file. The request carries no date, so every day downloads the same
 * feed, and only the pubDate filter separates the days.
 */
using HtmlAgilityPack;
using ValteTor.Core;
using System.Xml.Linq;
using System.Text.Json;
using System.Linq;
namespace ValteTor.Service
{
    public class CryptoNewsCollector
    {
        private readonly HttpClient _httpClient = new HttpClient();
        private const string GOOGLE_NEWS_RSS_URL = "https://news.google.com/rss/search?q={0}&hl=en-US&gl=US&ceid=US:en";

        public async Task FetchCryptoNews(DateTime startDate, DateTime endDate)
        {
            // Both ends are inclusive, so a three-day range makes three fetches. A day with no
            // matching items writes nothing and skips the one-second pause. An exception abandons
            // only its own day, which is logged to the console.
            var currentDate = startDate;

            while (currentDate <= endDate)
            {
                try
                {
                    var news = await FetchNewsForDate(currentDate);
                    if (news.Count == 0)
                    {
                        currentDate = currentDate.AddDays(1);
                        continue;
                    }

                    await SaveNewsToJson(news, currentDate);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error collecting news for {currentDate:yyyy-MM-dd}: {ex.Message}");
                }
                currentDate = currentDate.AddDays(1);
                await Task.Delay(1000);

            }
        }


        private async Task<List<NewsItem>> FetchNewsForDate(DateTime date)
        {
            // 크립토 관련 키워드 목록
            string[] keywords = { "bitcoin"};
            var allNews = new List<NewsItem>();
            // Remembers titles across all keywords, so an article that two keywords find is stored
            // once.
            var seenTitles = new HashSet<string>();

            foreach (var keyword in keywords)
            {
                var url = string.Format(GOOGLE_NEWS_RSS_URL, keyword);

                var response = await _httpClient.GetStringAsync(url);
                var xmlDoc = XDocument.Parse(response);

                // An item is kept only when its pubDate falls on the requested calendar day. An
                // item without pubDate passes an empty string to DateTime.Parse, which throws, and
                // the caller then abandons that whole day.
                var items = xmlDoc.Descendants("item")
                    .Where(item => DateTime.Parse(item.Element("pubDate")?.Value ?? "").Date == date.Date)
                    .Select((item, index) =>
                    {
                        // The lambda records titles as it runs, so the first copy in feed order is
                        // kept. ToList runs it exactly once.
                        var title = item.Element("title").Value;
                        if (seenTitles.Contains(title))
                        {
                            return null;
                        }
                        seenTitles.Add(title);

                        // Id is the item's position among the day's matches plus the count from
                        // earlier keywords. The position is taken before duplicates are removed,
                        // so a dropped duplicate leaves a gap: Ids 0, 1 and 3 when the third item
                        // repeats a title.
                        return new NewsItem
                        {
                            Id = allNews.Count + index,
                            Url = item.Element("link").Value,
                            Time = item.Element("pubDate").Value,
                            Title = title,
                            Content = CleanDescription(item.Element("description").Value)
                        };
                    })
                    .Where(item => item != null)
                    .ToList();

                allNews.AddRange(items);
            }

            return allNews;
        }

        private async Task SaveNewsToJson(List<NewsItem> news, DateTime date)
        {
            string directoryPath = FolderFileProvider.NewsFolderPath;
            // Creates the folder on first use, because FolderFileProvider only builds paths. An
            // existing file for the same date is overwritten.
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            var filePath = Path.Combine(
                directoryPath, $"{date:yyyy-MM-dd}.json");

            var options = new JsonSerializerOptions { WriteIndented = true };
            var jsonString = JsonSerializer.Serialize(news, options);

            await File.WriteAllTextAsync(filePath, jsonString);
        }

        private string CleanDescription(string htmlDescription)
        {
            if(string.IsNullOrEmpty(htmlDescription))
            {
                return "No description available";
            }
            try
            {
                var descriptions = new List<string>();
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(htmlDescription);

                // "li" 요소를 기준으로 뉴스 항목 파싱
                var items = doc.DocumentNode.SelectNodes("//li");

                // With list items, each li gives one "description: title" line from its font and a
                // elements. An li missing either is skipped, so a list with no complete entry
                // returns an empty string.
                if (items is not null)
                {
                    foreach (var item in items)
                    {
                        // "a" 요소에서 텍스트 추출 (제목)
                        var titleNode = item.SelectSingleNode(".//a");
                        var title = titleNode?.InnerText.Trim();

                        // "font" 요소에서 텍스트 추출 (설명)
                        var descNode = item.SelectSingleNode(".//font");
                        var description = descNode?.InnerText.Trim();

                        if (title != null && description != null)
                        {
                            // UTF-8 공백 문자 처리
                            title = System.Text.RegularExpressions.Regex.Replace(title, @"\u00a0", " ").Trim();
                            // Regex turns non-breaking spaces into ordinary spaces before the
                            // final trim, so padding made of them is removed as well.
                            description = System.Text.RegularExpressions.Regex.Replace(description, @"\u00a0", " ").Trim();

                            descriptions.Add($"{description}: {title}");
                        }
                    }
                    return string.Join(Environment.NewLine, descriptions);

                }
                else
                {
                    
                    // Without any li, only the first a and the first font in the fragment are
                    // used, giving at most one line.
                    var titleNode = doc.DocumentNode.SelectSingleNode(".//a");
                    var title = titleNode?.InnerText.Trim();

                    // "font" 요소에서 텍스트 추출 (설명)
                    var descNode = doc.DocumentNode.SelectSingleNode(".//font");
                    var description = descNode?.InnerText.Trim();

                    if (title != null && description != null)
                    {
                        // UTF-8 공백 문자 처리
                        title = System.Text.RegularExpressions.Regex.Replace(title, @"\u00a0", " ").Trim();
                        description = System.Text.RegularExpressions.Regex.Replace(description, @"\u00a0", " ").Trim();

                        descriptions.Add($"{description}: {title}");
                    }
                    return string.Join(Environment.NewLine, descriptions);
                }
            }
            catch
            {

                // Any parsing exception returns fixed text, so one bad description does not abort
                // the day.
                return "Unable to parse description";
            }
        }
    }
}

/*
 * Prints the trimmed text of a page's main element, then follows each link found under nav list
 * items. Each link is fetched and parsed recursively. A HashSet kept for the life of the instance
 * records visited absolute URLs, so a page already parsed is skipped on later calls too.
 */
using System;
using System.Threading.Tasks;
using ValteTor.Service;
using HtmlAgilityPack;

public class HelpPageParser
{
	private readonly HashSet<string> _seenPages = new(); // 이미 읽은 페이지

	public async Task ParseAsync(HtmlDocument html, string? pageUrl = null)
	{
		// With a null pageUrl nothing is recorded, and hrefs are used exactly as written.
		if (pageUrl != null) _seenPages.Add(new Uri(pageUrl).AbsoluteUri);
		var node = html.DocumentNode.SelectSingleNode("//main"); // 가장 중요한 부분 추출
		// A page without a main element returns here, before its nav links are followed.
		if (node == null) return;

		string mainContent = node.InnerText.Trim();
		Console.WriteLine("메인 컨텐츠: " + mainContent);

		// 하위 노드 순회
		var childNodes = html.DocumentNode.SelectNodes("//nav//ul/li/a");

		if (childNodes != null)
		{
			foreach (var childNode in childNodes)
			{
				if (!string.IsNullOrEmpty(childNode.GetAttributeValue("href", "")))
				{
					string linkBaseUrl = childNode.GetAttributeValue("href", "");
					// A relative href such as "../b" is resolved against the current page, so the
					// seen-set check compares absolute URLs.
					if (pageUrl != null) linkBaseUrl = new Uri(new Uri(pageUrl), linkBaseUrl).AbsoluteUri;
					if (_seenPages.Contains(linkBaseUrl)) continue;

					var response = await GetResponse(linkBaseUrl);
					var childDoc = new HtmlDocument();
					childDoc.LoadHtml(response.Content);
					await ParseAsync(childDoc, linkBaseUrl);
				}
			}
		}
	}

	private async Task<HelpResponse> GetResponse(string linkBaseUrl)
	{
		using var httpClient = new HttpClient();
		using var response = await httpClient.GetAsync(linkBaseUrl);
		string content = response.Content.ReadAsStringAsync().Result;
		return new HelpResponse(content);
	}
}

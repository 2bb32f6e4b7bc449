using System;
using ValteTor.Service;

/// <summary>
/// 스크래핑 중 발생하는 알림을 나타내는 클래스
/// </summary>
public class ScrapingNotification
{
    public string Message { get; set; } // 알림 메시지
    public string Url { get; set; } // 관련 URL
    public NotificationTypeKind Type { get; set; } // 알림 유형

    public ScrapingNotification(string message, string url, NotificationTypeKind type)
    {
        Message = message;
        Url = url;
        Type = type;
    }
}

using Microsoft.AspNetCore.Builder;
using ServiceStandIn;
using ValteTor.Core;

namespace ValteTor.Tests;

/// <summary>
/// The service stand-in (stubs/ServiceStandIn), started once for the whole test run on a free
/// loopback port. Tests that reach a vendor call UseStandIn() first.
/// </summary>
internal static class StandInFixture
{
    private static readonly Lazy<WebApplication> App = new(() => StandIn.StartAsync().GetAwaiter().GetResult());

    /// <summary>The stand-in's address, e.g. http://127.0.0.1:40123 (no trailing slash).</summary>
    public static string BaseUrl => App.Value.Urls.First();

    /// <summary>Points Setting.Instance.AIService.ServiceEndpoint at the stand-in and returns its address.</summary>
    public static string UseStandIn() => Setting.Instance.AIService.ServiceEndpoint = BaseUrl;
}

/*
 * Extension methods that register the memory store, search client and web scraper as singletons in
 * a Microsoft dependency-injection container. Each returns the collection so calls can be chained.
 */
using System.Diagnostics.CodeAnalysis;
using ValteTor.Memory;
using Microsoft.Extensions.DependencyInjection;

namespace ValteTor.Service;

/// <summary>
/// Marked experimental, so every call site reports diagnostic KMEXP01 unless it is suppressed.
/// </summary>
[Experimental("KMEXP01")]
public static class DependencyInjection
{
    const string DEFAULT_TEXT_MODEL = "gpt-4o";

    /// <summary>
    /// The parameter's static type, ISearchClient, is the registered service type. When a second
    /// client is registered, the later one wins when a single ISearchClient is resolved.
    /// </summary>
    public static IServiceCollection AddCustomSearchClient(this IServiceCollection services, ISearchClient instance)
    {
        return services.AddSingleton(instance);
    }

    public static IServiceCollection AddCustomSearchClient<T>(this IServiceCollection services) where T : class, ISearchClient
    {
        return services.AddSingleton<ISearchClient, T>();
    }

    public static IServiceCollection AddSearchClientConfig(this IServiceCollection services, SearchClientConfig instance)
    {
        return services.AddSingleton(instance);
    }

    public static IServiceCollection AddSimpleVectorDbAsMemoryDb(this IServiceCollection services, SimpleVectorDbConfig? config = null)
    {
        // A null config is replaced by a default SimpleVectorDbConfig. That config is registered
        // as its own singleton, next to the IMemoryDb mapping.
        return services.AddSingleton(config ?? new SimpleVectorDbConfig())
                            .AddSingleton<IMemoryDb, SimpleVectorDb>();
    }

    public static IServiceCollection AddDefaultWebScraper(this IServiceCollection services)
    {
        services.AddSingleton<IWebScraper, WebScraper>();
        return services;
    }

    public static IServiceCollection AddCustomWebScraper(this IServiceCollection services, IWebScraper webScraper)
    {
        services.AddSingleton(webScraper);
        return services;
    }

    public static IServiceCollection AddCustomWebScraper<T>(this IServiceCollection services) where T : class, IWebScraper
    {
        services.AddSingleton<IWebScraper, T>();
        return services;
    }
}

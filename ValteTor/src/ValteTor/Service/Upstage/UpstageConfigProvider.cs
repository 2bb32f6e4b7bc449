/*
 * Picks the Upstage model name for a service type.
 */
using ValteTor.Core;

namespace ValteTor.Service.Upstage
{
    public static class UpstageConfigProvider
    {
        public static string ProvideModel(AIServiceTypeKind serviceType, bool isUseLightweightModel = false)
        {
            // Text gets solar-mini only with the lightweight flag; any kind other than embedding
            // or text throws InvalidOperationException.
            return serviceType switch
            {
                AIServiceTypeKind.Embedding => "embedding-query",
                AIServiceTypeKind.Text => isUseLightweightModel ? "solar-mini" : "solar-pro",
                _ => throw new InvalidOperationException()
            };
        }
    }
}

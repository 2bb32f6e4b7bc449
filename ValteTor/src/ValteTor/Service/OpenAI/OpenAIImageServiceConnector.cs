/*
 * Generates an image for the request's prompt with the image model the settings choose and returns
 * its bytes.
 */
using System.ClientModel;
using OpenAI.Images;
using ValteTor.Core;

namespace ValteTor.Service.OpenAI;

public class OpenAIImageServiceConnector(string apiKey) : IImageServiceConnector
{
    private ImageClient Client { get; } = new(OpenAIConfigProvider.ProvideModel(AIServiceTypeKind.ImageGeneration),
        new ApiKeyCredential(apiKey), OpenAIConfigProvider.ProvideClientOptions());

    public IAIServiceConnector? SupportServiceConnector { get; set; }

    public async Task<BinaryData> GenerateImageAsync(ImageGenerationRequest request, CancellationToken cancellationToken = default)
    {
        var options = new ImageGenerationOptions { ResponseFormat = GeneratedImageFormat.Bytes };
        var result = await Client.GenerateImageAsync(request.ImagePrompt, options, cancellationToken);
        return result.Value.ImageBytes;
    }
}

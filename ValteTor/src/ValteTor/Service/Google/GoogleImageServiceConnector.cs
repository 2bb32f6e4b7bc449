/*
 * Generates images with an Imagen model through a GoogleAI client that is built from the key and
 * the configured service endpoint. Each call asks for four images but returns only the first one,
 * decoded from base64.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using ValteTor.Core;
using Mscc.GenerativeAI;
using Mscc.GenerativeAI.Types;

namespace ValteTor.Service.Google;

public class GoogleImageServiceConnector : IImageServiceConnector
{
    #region Private Fields
    private readonly string _apiKey;
    private ImageGenerationModel Client { get; }
    private readonly string _model = "imagen-3.0-generate-001";
    #endregion

    public GoogleImageServiceConnector(string apiKey)
    {
        _apiKey = apiKey;
        var googleAi = new GoogleAI(apiKey, Setting.Instance.AIService.ServiceEndpoint);
        Client = googleAi.ImageGenerationModel(model: _model);
    }
    public async Task<BinaryData?> GenerateImageAsync(ImageGenerationRequest request, CancellationToken cancellationToken = new CancellationToken())
    {
        var input = request.ImagePrompt;
        // A new client and model are created on each call from the stored key and the current
        // endpoint setting.
        var googleAi = new GoogleAI(_apiKey, Setting.Instance.AIService.ServiceEndpoint);
        var model = googleAi.ImageGenerationModel(_model);

        var response = await model.GenerateImages(new(prompt: input, numberOfImages: 4), cancellationToken);
        // Only the first prediction is decoded, so the other three generated images are dropped.
        return BinaryData.FromBytes(Convert.FromBase64String(response.Predictions[0].BytesBase64Encoded!));
    }

    public IAIServiceConnector? SupportServiceConnector { get; set; }
}

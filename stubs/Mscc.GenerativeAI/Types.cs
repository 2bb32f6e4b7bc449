// Stands in for the unserved Mscc.GenerativeAI package: the Imagen request and answer.
namespace Mscc.GenerativeAI.Types;

public class GenerateImagesRequest(string prompt, int numberOfImages = 1)
{
    public string Prompt { get; } = prompt;
    public int NumberOfImages { get; } = numberOfImages;
}

public class GenerateImagesResponse
{
    public List<GeneratedImage> Predictions { get; set; } = [];
}

public class GeneratedImage
{
    public string? BytesBase64Encoded { get; set; }
    public string? MimeType { get; set; }
}

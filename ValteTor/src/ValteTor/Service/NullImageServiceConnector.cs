/*
 * Image connector that produces no images: every generation request throws NotSupportedException,
 * and the support connector is merely stored.
 */
using ValteTor.Core;

namespace ValteTor.Service;

public class NullImageServiceConnector : IImageServiceConnector
{
    public ValteTor.Core.IAIServiceConnector? SupportServiceConnector { get; set; }

    public Task<BinaryData> GenerateImageAsync(ImageGenerationRequest request, CancellationToken cancellationToken = default)
    {
        throw new NotSupportedException();
    }
}

/*
 * Image generation worker: it takes the image connector from AIServiceProvider at construction,
 * passes each ImageGenerationRequest straight to it, and returns the generated image as
 * BinaryData.
 */
using System.Threading.Tasks;
using ValteTor.Service;

namespace ValteTor.Core.Worker;

public class ImageWorker : AIWorker
{
    private IImageServiceConnector ImageServiceConnector => (IImageServiceConnector)ServiceConnector;

    public ImageWorker(AIWorkEnv workEnv)
        : base(workEnv)
    {
        ServiceConnector = AIServiceProvider.ProvideImageServiceConnector();
    }

    public Task<BinaryData> GenerateImageAsync(ImageGenerationRequest request)
    {
        return ImageServiceConnector.GenerateImageAsync(request);
    }
}

/*
 * Turns text into a float vector through a client that is fixed to the settings-chosen embedding
 * model at construction. Token counting runs locally without any call to the service.
 */
using ValteTor.Core;
using OpenAI;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ValteTor.Service.OpenAI
{
    public class OpenAIEmbeddingServiceConnector : IEmbeddingServiceConnector
    {
        private string ModelId { get; }
        private global::OpenAI.Embeddings.EmbeddingClient Client { get; }
        public IAIServiceConnector SupportServiceConnector { get; set; }

        public OpenAIEmbeddingServiceConnector(string apiKey)
        {
            this.ModelId = OpenAIConfigProvider.ProvideModel(AIServiceTypeKind.Embedding);

            Client = new global::OpenAI.Embeddings.EmbeddingClient(ModelId, new System.ClientModel.ApiKeyCredential(apiKey), OpenAIConfigProvider.ProvideClientOptions());
        }

        /// <summary>
        /// For vendors with an OpenAI-style embeddings API of their own.
        /// </summary>
        protected OpenAIEmbeddingServiceConnector(string modelId, string apiKey, OpenAIClientOptions options)
        {
            ModelId = modelId;
            Client = new global::OpenAI.Embeddings.EmbeddingClient(modelId, new System.ClientModel.ApiKeyCredential(apiKey), options);
        }

        public async Task<Embedding> RunAsync(string text, CancellationToken cancellationToken = default)
        {
            var response = await Client.GenerateEmbeddingAsync(text, cancellationToken: cancellationToken);
            // The provider's vector is copied into the core embedding type, so callers never
            // handle provider types.
            var values = response.Value.ToFloats();
            
            return new Embedding(values);
        }

        /// <summary>
        /// テキストをGPT-3のエンコードした際のトークン数を計算します。
        /// </summary>
        public int CountTokens(string text)
        {
            // The count comes from the local tokenizer named here and does not depend on the model
            // chosen in the constructor.
            return Gpt3Tokenizer.Encode(text).Count;
        }
    }
}

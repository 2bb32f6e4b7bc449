/*
 * IMemory is the full memory API, and IMemoryWorker a narrower one for search and text storage.
 * SemanticMemory forwards stores to the orchestrator and searches to the search client. Deleting
 * uses the orchestrator's file storage and vector db, while searching and the vector size check
 * use the search client's vector db. Filters builds search filters from a tag text.
 */
using ValteTor.Core;
using ValteTor.Memory.Pipeline;

namespace ValteTor.Memory
{
    public interface IMemory
    {
        bool IsExistDifferentSize { get; }

        Task<string> StoreTextAsync(StoreTextRequest request, CancellationToken cancellationToken = default);

        Task<string> StoreFileAsync(StoreFileRequest request, CancellationToken cancellationToken = default);

        Task<string> StoreWebPageAsync(StoreWebpageRequest request, CancellationToken cancellationToken = default);

        Task<SearchResult> SearchAsync(string index, string query, double minRelevance, List<MemoryFilter> filters,
            int limit, CancellationToken cancellationToken = default);

        Task DeleteDocumentAsync(string documentId);

        void SetEmbeddingServiceConnector(IEmbeddingServiceConnector embeddingServiceConnector);
    }

    public interface IMemoryWorker
    {
        bool IsExistDifferentSize { get; }

        IAIServiceConnector ServiceConnector { get; set; }

        Task<SearchResult> SearchAsync(string index, string query, double minRelevance, List<MemoryFilter> filters,
            int limit, CancellationToken cancellationToken = default);

        Task<string> StoreTextAsync(StoreTextRequest request, CancellationToken cancellationToken = default);
    }

    public class SemanticMemory(InProcessPipelineOrchestrator orchestrator, SearchClient searchClient) : IMemory
    {
        public const string DefaultIndex = "default";

        /// <summary>
        /// Becomes true when records embedded at one vector size sit beside another size, for
        /// example after the embedding vendor changes. Search skips the records whose size differs
        /// from the query's.
        /// </summary>
        public bool IsExistDifferentSize => searchClient.VectorDb.IsExistDifferentSize;

        /// <summary>
        /// One filter with the tags of a "key:value,key:value" text, read as MemoryFileDocument reads tags.
        /// </summary>
        public static List<MemoryFilter> Filters(string filtersText)
        {
            // All the tags go into one filter, so a record must have every one of them to match.
            var filter = new MemoryFilter();
            if (!string.IsNullOrWhiteSpace(filtersText))
            {
                filter.AddRange(MemoryFileDocument.BuildTag(filtersText));
            }
            // An empty list means no filtering. A filter with no tags would match every record
            // anyway, since All on an empty list is true.
            return filter.Count > 0 ? [filter] : [];
        }

        public Task<string> StoreTextAsync(StoreTextRequest request, CancellationToken cancellationToken = default)
            => orchestrator.StoreTextAsync(request, cancellationToken);

        public Task<string> StoreFileAsync(StoreFileRequest request, CancellationToken cancellationToken = default)
            => orchestrator.StoreFileAsync(request, cancellationToken);

        public Task<string> StoreWebPageAsync(StoreWebpageRequest request, CancellationToken cancellationToken = default)
            => orchestrator.StoreWebPageAsync(request, cancellationToken);

        public Task<SearchResult> SearchAsync(string index, string query, double minRelevance, List<MemoryFilter> filters,
            int limit, CancellationToken cancellationToken = default)
            => searchClient.SearchAsync(index, query, minRelevance, filters, limit, cancellationToken);

        /// <summary>
        /// Removes the document's files and records from every index, synchronously, files first.
        /// </summary>
        public Task DeleteDocumentAsync(string documentId)
        {
            orchestrator.FileStorage.DeleteDocument(documentId);
            orchestrator.VectorDb.DeleteDocument(documentId);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The vector db resets its remembered query vector size to 0. Until the next search,
        /// IsExistDifferentSize then compares only the stored sizes.
        /// </summary>
        public void SetEmbeddingServiceConnector(IEmbeddingServiceConnector embeddingServiceConnector)
        {
            orchestrator.EmbeddingServiceConnector = embeddingServiceConnector;
            searchClient.VectorDb.EmbeddingServiceConnector = embeddingServiceConnector;
        }
    }
}

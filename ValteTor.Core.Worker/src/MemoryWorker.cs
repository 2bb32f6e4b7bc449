/*
 * Fronts an IMemory for storing text, files, documents and web pages and for searching them, and
 * holds the embedding connector as its service connector. Ids of text stored through
 * StoreTextAsync are recorded so that DeleteMemories can remove those documents later; files,
 * documents and web pages are not recorded. StoreDocumentsAsync works through documents one at a
 * time and reports each outcome on the document rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ValteTor.Memory;
using ValteTor.Service;

namespace ValteTor.Core.Worker;

public class MemoryWorker : LlmWorker
    , IMemoryWorker
{
    private readonly IMemory _memory;
    private readonly List<string> _toDelete = [];

    public MemoryWorker(AIWorkEnv workEnv, IMemory memory)
        : base(workEnv)
    {
        _memory = memory;
        ServiceConnector = AIServiceProvider.ProvideEmbeddingServiceConnector();
    }

    public async Task<string> StoreTextAsync(StoreTextRequest request,
        CancellationToken cancellationToken = default)
    {
        var result = await _memory.StoreTextAsync(request, cancellationToken);
        // To be self-cleaning.
        _toDelete.Add(request.DocumentId);
        return result;
    }

    public async Task<string> StoreFileAsync(StoreFileRequest request, CancellationToken cancellationToken = default)
    {
        return await _memory.StoreFileAsync(request, cancellationToken);
    }

    /// <summary>
    /// Stores each document's files with its tags under the document's id; its Status tells how that went.
    /// </summary>
    public async Task StoreDocumentsAsync(IEnumerable<MemoryFileDocument> documents, CancellationToken cancellationToken = default)
    {
        // Documents are stored in sequence. A failure, including a cancellation exception, marks
        // only that document as Exception, and the loop moves on to the next one.
        foreach (var document in documents)
        {
            document.Status = MemoryFileDocumentStateKind.Processing;
            var request = new StoreFileRequest { DocumentId = document.Id, Files = document.Files };
            // Tags are appended to the request's own Tags list, which the object initializer does
            // not set.
            request.Tags.AddRange(document.Tags);
            try
            {
                await StoreFileAsync(request, cancellationToken);
                document.Status = MemoryFileDocumentStateKind.Complete;
            }
            catch (System.Exception)
            {
                document.Status = MemoryFileDocumentStateKind.Exception;
            }
        }
    }

    public async Task<string> StoreWebPageAsync(StoreWebpageRequest request, CancellationToken cancellationToken = default)
    {
        return await _memory.StoreWebPageAsync(request, cancellationToken);
    }

    public async Task<SearchResult> SearchAsync(string index, string query, double minRelevance, List<MemoryFilter> filters,
        int limit, CancellationToken cancellationToken = default)
    {
        return await _memory.SearchAsync(index, query, minRelevance, filters, limit, cancellationToken);
    }

    public async Task DeleteMemories()
    {
        // Each id recorded by StoreTextAsync is deleted in turn, with one console line written per
        // id.
        foreach(var docId in _toDelete)
        {
            Console.WriteLine($"Deleting memories derived from {docId}");
            await _memory.DeleteDocumentAsync(docId);
        }
    }

    public void SetEmbeddingServiceConnector(IEmbeddingServiceConnector embeddingServiceConnector)
    {
        _memory.SetEmbeddingServiceConnector(embeddingServiceConnector);
    }

    public bool IsExistDifferentSize => _memory.IsExistDifferentSize;

    /// <summary>
    /// Explicit implementation that exposes the base ServiceConnector through IMemoryWorker; the
    /// constructor set it to the embedding connector.
    /// </summary>
    IAIServiceConnector IMemoryWorker.ServiceConnector
    {
        get => base.ServiceConnector;
        set => base.ServiceConnector = value;
    }
}

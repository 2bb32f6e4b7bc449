/*
 * Turns text, files or a web page into stored memory. Each entry point builds sources of name, raw
 * bytes and extracted text. StoreAsync splits each text into partitions, embeds the partitions one
 * at a time in order, and only then writes the raw sources to file storage and the records to the
 * vector db. A failed embedding therefore throws before anything is written. Partition takes its
 * pieces from Pieces, which splits by lines first and goes down to sentences or words only for a
 * piece still over the token limit.
 */
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using ValteTor.Core;

namespace ValteTor.Memory.Pipeline
{
    /// <summary>
    /// Stores a document: keeps its source, splits its text into partitions, embeds them and writes them to the vector db.
    /// </summary>
    public class InProcessPipelineOrchestrator(SimpleFileStorage fileStorage, SimpleVectorDb vectorDb,
        IEmbeddingServiceConnector embeddingServiceConnector, string documentFolderPath)
    {
        /// <summary>
        /// Measured with the connector's own CountTokens, not in characters.
        /// </summary>
        private const int MaxTokensPerPartition = 1000;

        // Lines, then sentences, then words: a piece keeps the whitespace that ends it.
        private static readonly string[] Boundaries = [@"(?<=\n)", @"(?<=[.!?。]\s)", @"(?<=\s)"];

        /// <summary>
        /// One shared client for all page downloads.
        /// </summary>
        private static readonly HttpClient HttpClient = new();

        /// <summary>
        /// Settable so SemanticMemory can switch connectors. Later stores then use the new
        /// connector for both embedding and token counting.
        /// </summary>
        public IEmbeddingServiceConnector EmbeddingServiceConnector { get; set; } = embeddingServiceConnector;

        internal SimpleFileStorage FileStorage => fileStorage;

        internal SimpleVectorDb VectorDb => vectorDb;

        public Task<string> StoreTextAsync(StoreTextRequest request, CancellationToken cancellationToken = default)
        {
            return StoreAsync(request, [("content.txt", Encoding.UTF8.GetBytes(request.Text), request.Text)], null, cancellationToken);
        }

        public Task<string> StoreFileAsync(StoreFileRequest request, CancellationToken cancellationToken = default)
        {
            // ToList extracts the text of every file first, so an unsupported file throws before
            // any embedding call.
            var files = request.Files.Read(documentFolderPath)
                .Select(file => (file.Name, file.Content, FileCollection.ExtractText(file.Name, file.Content))).ToList();
            return StoreAsync(request, files, null, cancellationToken);
        }

        public async Task<string> StoreWebPageAsync(StoreWebpageRequest request, CancellationToken cancellationToken = default)
        {
            var html = await HttpClient.GetStringAsync(request.Url, cancellationToken);
            var document = new HtmlDocument();
            document.LoadHtml(html);
            // Removes script, style and noscript elements so their code is not taken as text.
            // SelectNodes returns null when nothing matches, and ToList takes the list before the
            // nodes are removed.
            foreach (var node in document.DocumentNode.SelectNodes("//script|//style|//noscript")?.ToList() ?? [])
            {
                node.Remove();
            }
            // Decodes entities and collapses whitespace around line breaks into one newline. For
            // example, "a  \n\n  b" becomes "a\nb".
            var text = Regex.Replace(HtmlEntity.DeEntitize(document.DocumentNode.InnerText), @"\s*\n\s*", "\n").Trim();
            // The URL becomes the source name in citations, in place of content.html.
            return await StoreAsync(request, [("content.html", Encoding.UTF8.GetBytes(html), text)], request.Url, cancellationToken);
        }

        private async Task<string> StoreAsync(StoreRequest request, List<(string Name, byte[] Content, string Text)> sources,
            string? sourceName, CancellationToken cancellationToken)
        {
            var index = string.IsNullOrEmpty(request.Index) ? SemanticMemory.DefaultIndex : request.Index;
            var records = new List<MemoryRecord>();
            foreach (var source in sources)
            {
                foreach (var partition in Partition(source.Text))
                {
                    var embedding = await EmbeddingServiceConnector.RunAsync(partition, cancellationToken);
                    // Every record of the request shares the request's one TagCollection object
                    // rather than a copy.
                    records.Add(new MemoryRecord
                    {
                        DocumentId = request.DocumentId,
                        Index = index,
                        SourceName = sourceName ?? source.Name,
                        Text = partition,
                        Tags = request.Tags,
                        Vector = embedding.Vector.ToArray(),
                    });
                }
            }

            // WriteDocument replaces any files stored earlier under this document id, and
            // UpsertDocument does the same for the records.
            fileStorage.WriteDocument(index, request.DocumentId, sources.Select(source => (source.Name, source.Content)).ToList());
            vectorDb.UpsertDocument(index, request.DocumentId, records);
            return request.DocumentId;
        }

        /// <summary>
        /// Joins pieces of the text into partitions of at most MaxTokensPerPartition tokens.
        /// </summary>
        private IEnumerable<string> Partition(string text)
        {
            var partition = new StringBuilder();
            foreach (var piece in Pieces(text, 0))
            {
                // A partition is emitted only when it is non-blank and adding the next piece would
                // pass the limit. The whole joined text is counted, not a sum. With pieces of 600,
                // 500 and 300 tokens, 600 stands alone and 500+300 form the second partition. A
                // piece over the limit on its own also becomes its own partition.
                if (!string.IsNullOrWhiteSpace(partition.ToString()) && EmbeddingServiceConnector.CountTokens(partition + piece) > MaxTokensPerPartition)
                {
                    yield return partition.ToString().Trim();
                    partition.Clear();
                }
                partition.Append(piece);
            }
            if (!string.IsNullOrWhiteSpace(partition.ToString()))
            {
                yield return partition.ToString().Trim();
            }
        }

        private IEnumerable<string> Pieces(string text, int level)
        {
            // The lookbehind keeps each delimiter at the end of the piece before it, so "A.\nB."
            // splits into "A.\n" and "B.". Empty pieces are dropped.
            foreach (var piece in Regex.Split(text, Boundaries[level]).Where(piece => piece.Length > 0))
            {
                // At word level there is no finer boundary, so an oversized piece is returned
                // whole.
                if (level + 1 < Boundaries.Length && EmbeddingServiceConnector.CountTokens(piece) > MaxTokensPerPartition)
                {
                    foreach (var smallerPiece in Pieces(piece, level + 1))
                    {
                        yield return smallerPiece;
                    }
                }
                else
                {
                    yield return piece;
                }
            }
        }
    }
}

/*
 * Request and result shapes for the memory. Each store request gets a new document id and the
 * default index unless the caller sets them.
 */
namespace ValteTor.Memory
{
    public abstract class StoreRequest
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens. Reusing an existing id makes a store
        /// replace that document's records and files.
        /// </summary>
        public string DocumentId { get; set; } = Guid.NewGuid().ToString("N");

        public string Index { get; set; } = SemanticMemory.DefaultIndex;

        public TagCollection Tags { get; set; } = new();
    }

    public class StoreTextRequest : StoreRequest
    {
        public string Text { get; set; } = string.Empty;
    }

    public class StoreFileRequest : StoreRequest
    {
        /// <summary>
        /// Relative paths are taken from the memory's document folder.
        /// </summary>
        public FileCollection Files { get; set; } = new();
    }

    public class StoreWebpageRequest : StoreRequest
    {
        public string Url { get; set; } = string.Empty;
    }

    /// <summary>
    /// Matches a record that has all of its tags.
    /// </summary>
    public class MemoryFilter : TagCollection;

    public class Citation
    {
        public string DocumentId { get; set; } = string.Empty;

        public string Index { get; set; } = string.Empty;

        public string SourceName { get; set; } = string.Empty;

        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// The cosine similarity to the query, from -1 to 1. Higher means more similar.
        /// </summary>
        public double Relevance { get; set; }

        public TagCollection Tags { get; set; } = new();
    }

    public class SearchResult
    {
        public List<Citation> Results { get; set; } = [];
    }
}

/*
 * Searches one index through the vector db and turns the matches into citations. The results keep
 * the db's most-similar-first order. The relevance and tag filters run before the limit, so the
 * limit counts only records that pass.
 */
namespace ValteTor.Memory
{
    public class SearchClient(SimpleVectorDb vectorDb)
    {
        internal SimpleVectorDb VectorDb => vectorDb;

        /// <summary>
        /// The records of the index most similar to the query, at least minRelevance similar and matching one of the filters (if any).
        /// </summary>
        public async Task<SearchResult> SearchAsync(string index, string query, double minRelevance, List<MemoryFilter> filters,
            int limit, CancellationToken cancellationToken = default)
        {
            // An empty index name searches the default index.
            var similarList = await vectorDb.GetSimilarListAsync(string.IsNullOrEmpty(index) ? SemanticMemory.DefaultIndex : index, query, cancellationToken);
            var citations = similarList
                .Where(similar => similar.Relevance >= minRelevance)
                .Where(similar => filters is null || filters.Count == 0 || filters.Any(filter => filter.All(similar.Record.Tags.Contains)))
                .Take(limit > 0 ? limit : int.MaxValue)
                .Select(similar => new Citation
                {
                    DocumentId = similar.Record.DocumentId,
                    Index = similar.Record.Index,
                    SourceName = similar.Record.SourceName,
                    Text = similar.Record.Text,
                    Relevance = similar.Relevance,
                    Tags = similar.Record.Tags,
                })
                .ToList();
            return new SearchResult { Results = citations };
        }
    }
}

/*
 * Two stores for the memory. SimpleFileStorage keeps the raw source files of each index and
 * document, and SimpleVectorDb keeps the embedded records of each index and answers similarity
 * searches. Each store is persistent on disk under OutputFolderPath or volatile in memory, chosen
 * by a config from Persistent or Volatile. Each locks its dictionary around every read and change.
 * The vector db loads all index files when it is built and rewrites an index's whole file after
 * each change to it.
 */
using System.Text.Json;
using ValteTor.Core;

namespace ValteTor.Memory
{
    public class SimpleFileStorageConfig
    {
        /// <summary>
        /// A new object on every access, so setting OutputFolderPath on one config does not change
        /// another.
        /// </summary>
        public static SimpleFileStorageConfig Persistent => new() { IsPersistent = true };

        public static SimpleFileStorageConfig Volatile => new();

        /// <summary>
        /// Private init means only Persistent can set this to true.
        /// </summary>
        public bool IsPersistent { get; private init; }

        /// <summary>
        /// When this is empty, the folders are relative to the current working directory.
        /// </summary>
        public string OutputFolderPath { get; set; } = string.Empty;
    }

    /// <summary>
    /// Keeps the source files of stored documents: on disk under OutputFolderPath/documents/index/documentId, or in memory.
    /// </summary>
    public class SimpleFileStorage(SimpleFileStorageConfig config)
    {
        /// <summary>
        /// Holds files only in volatile mode. In persistent mode nothing is added, and it serves
        /// only as the lock object.
        /// </summary>
        private readonly Dictionary<(string Index, string DocumentId), List<(string Name, byte[] Content)>> _documents = [];

        private string FolderPath => Path.Combine(config.OutputFolderPath, "documents");

        public void WriteDocument(string index, string documentId, List<(string Name, byte[] Content)> files)
        {
            lock (_documents)
            {
                if (!config.IsPersistent)
                {
                    // Keeps the caller's list itself, not a copy.
                    _documents[(index, documentId)] = files;
                    return;
                }

                var folderPath = Path.Combine(FolderPath, index, documentId);
                if (Directory.Exists(folderPath))
                {
                    // Deleting first means that files from an earlier store under other names do
                    // not remain.
                    Directory.Delete(folderPath, true);
                }
                Directory.CreateDirectory(folderPath);
                foreach (var (name, content) in files)
                {
                    // GetFileName drops any folder part of the name, so each file lands in this
                    // document's folder. Two sources with the same file name overwrite each other,
                    // and the last one wins.
                    File.WriteAllBytes(Path.Combine(folderPath, Path.GetFileName(name)), content);
                }
            }
        }

        public void DeleteDocument(string documentId)
        {
            lock (_documents)
            {
                // Matches by document id alone, so the document is removed from every index.
                // ToList lets entries be removed while looping.
                foreach (var key in _documents.Keys.Where(key => key.DocumentId == documentId).ToList())
                {
                    _documents.Remove(key);
                }
                if (config.IsPersistent && Directory.Exists(FolderPath))
                {
                    // Looks for a folder named after the document inside each index folder.
                    foreach (var folderPath in Directory.GetDirectories(FolderPath).Select(path => Path.Combine(path, documentId)).Where(Directory.Exists))
                    {
                        Directory.Delete(folderPath, true);
                    }
                }
            }
        }
    }

    public class SimpleVectorDbConfig
    {
        public static SimpleVectorDbConfig Persistent => new() { IsPersistent = true };

        public static SimpleVectorDbConfig Volatile => new();

        public bool IsPersistent { get; private init; }

        public string OutputFolderPath { get; set; } = string.Empty;
    }

    /// <summary>
    /// One embedded partition of a document.
    /// </summary>
    public class MemoryRecord
    {
        public string DocumentId { get; set; } = string.Empty;

        public string Index { get; set; } = string.Empty;

        public string SourceName { get; set; } = string.Empty;

        public string Text { get; set; } = string.Empty;

        public TagCollection Tags { get; set; } = new();

        /// <summary>
        /// Its length depends on the embedding model that made it, so records of different lengths
        /// can sit in one index.
        /// </summary>
        public float[] Vector { get; set; } = [];
    }

    /// <summary>
    /// Records by index: on disk as OutputFolderPath/vectors/index.json (read back when built on the same folder), or in memory.
    /// </summary>
    public class SimpleVectorDb
    {
        private readonly SimpleVectorDbConfig _config;
        private readonly Dictionary<string, List<MemoryRecord>> _indexes = [];
        private IEmbeddingServiceConnector _embeddingServiceConnector;
        // Size of the current connector's vectors; 0 until it has embedded a query.
        private int _embeddingSize;

        public SimpleVectorDb(SimpleVectorDbConfig config, IEmbeddingServiceConnector embeddingServiceConnector)
        {
            _config = config;
            _embeddingServiceConnector = embeddingServiceConnector;
            // Each .json file is one index, named by its file name without the extension. The
            // files are read only here, and a file holding JSON null gives an empty index.
            if (config.IsPersistent && Directory.Exists(FolderPath))
            {
                foreach (var filePath in Directory.GetFiles(FolderPath, "*.json"))
                {
                    _indexes[Path.GetFileNameWithoutExtension(filePath)] = JsonSerializer.Deserialize<List<MemoryRecord>>(File.ReadAllText(filePath)) ?? [];
                }
            }
        }

        private string FolderPath => Path.Combine(_config.OutputFolderPath, "vectors");

        public IEmbeddingServiceConnector EmbeddingServiceConnector
        {
            get => _embeddingServiceConnector;
            set
            {
                _embeddingServiceConnector = value;
                // Without this reset, the size check would compare stored vectors with the old
                // connector's query size.
                _embeddingSize = 0;
            }
        }

        /// <summary>
        /// Whether vectors of different sizes exist among the stored ones and the current connector's,
        /// as after a change of embedding vendor: those records cannot be compared with new queries.
        /// </summary>
        public bool IsExistDifferentSize
        {
            get
            {
                lock (_indexes)
                {
                    // Stored records of length 1536 and a last query of length 3072 give two
                    // distinct sizes, so the result is true. Zero is left out, which covers empty
                    // vectors and a query size not yet known.
                    return _indexes.Values.SelectMany(records => records).Select(record => record.Vector.Length)
                        .Append(_embeddingSize).Where(size => size > 0).Distinct().Count() > 1;
                }
            }
        }

        /// <summary>
        /// Replaces the records of a document in an index.
        /// </summary>
        public void UpsertDocument(string index, string documentId, List<MemoryRecord> records)
        {
            lock (_indexes)
            {
                if (!_indexes.TryGetValue(index, out var indexRecords))
                {
                    // An index is created by its first store.
                    _indexes[index] = indexRecords = [];
                }
                // Removing before adding makes a repeated store a replacement. An empty record
                // list removes the document from the index but keeps the index.
                indexRecords.RemoveAll(record => record.DocumentId == documentId);
                indexRecords.AddRange(records);
                Save(index);
            }
        }

        public void DeleteDocument(string documentId)
        {
            lock (_indexes)
            {
                foreach (var (index, records) in _indexes)
                {
                    // Only indexes that lost records are saved again.
                    if (records.RemoveAll(record => record.DocumentId == documentId) > 0)
                    {
                        Save(index);
                    }
                }
            }
        }

        /// <summary>
        /// Embeds the text and returns the records of the index most similar first (cosine similarity).
        /// </summary>
        public async Task<List<(MemoryRecord Record, double Relevance)>> GetSimilarListAsync(string index, string text, CancellationToken cancellationToken = default)
        {
            // The embedding call runs outside the lock, so a slow service does not block stores or
            // deletes.
            var embedding = await _embeddingServiceConnector.RunAsync(text, cancellationToken);
            var vector = embedding.Vector.ToArray();
            _embeddingSize = vector.Length;
            lock (_indexes)
            {
                if (!_indexes.TryGetValue(index, out var records))
                {
                    // An unknown index returns nothing, but the query's vector size has already
                    // been recorded.
                    return [];
                }
                // Records of another length are skipped, because CosineSimilarity reads y at each
                // index of x.
                return records.Where(record => record.Vector.Length == vector.Length)
                    .Select(record => (record, CosineSimilarity(vector, record.Vector)))
                    .OrderByDescending(result => result.Item2)
                    .ToList();
            }
        }

        private static double CosineSimilarity(float[] x, float[] y)
        {
            double dot = 0, xx = 0, yy = 0;
            for (var i = 0; i < x.Length; i++)
            {
                dot += x[i] * y[i];
                xx += x[i] * x[i];
                yy += y[i] * y[i];
            }
            // A zero vector gives 0 instead of a division by zero. For x=[1,0] and y=[1,1]: dot is
            // 1, xx is 1 and yy is 2, so the result is 1/√2 ≈ 0.707.
            return xx == 0 || yy == 0 ? 0 : dot / Math.Sqrt(xx * yy);
        }

        private void Save(string index)
        {
            // Volatile databases never touch the disk.
            if (!_config.IsPersistent)
            {
                return;
            }
            Directory.CreateDirectory(FolderPath);
            // Rewrites the index's whole file with the default serializer options.
            File.WriteAllText(Path.Combine(FolderPath, $"{index}.json"), JsonSerializer.Serialize(_indexes[index]));
        }
    }
}

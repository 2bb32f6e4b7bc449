/*
 * The document model of the memory. It has a tag list that skips exact duplicate pairs, a document
 * with an id and tags, and a collection of files to store. Each file is either a path, read from
 * disk only when Read is enumerated, or bytes copied from a stream when it is added. ExtractText
 * turns those bytes into text. It reads .docx files paragraph by paragraph through Open XML, and
 * reads everything else as UTF-8 text, or in the encoding a byte order mark shows.
 */
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ValteTor.Memory
{
    public class MemoryException(string message) : Exception(message);

    /// <summary>
    /// Tags as key/value pairs; a key may hold several values.
    /// </summary>
    public class TagCollection : List<KeyValuePair<string, string>>
    {
        public void Add(string key, string value)
        {
            var tag = new KeyValuePair<string, string>(key, value);
            // Contains compares both key and value. Adding ("lang","en") and then ("lang","ja")
            // keeps both tags, while adding ("lang","en") again adds nothing.
            if (!Contains(tag))
            {
                Add(tag);
            }
        }

        public override string ToString() => string.Join(", ", this.Select(tag => $"{tag.Key}:{tag.Value}"));
    }

    public class MemoryDocument(string id, TagCollection tags)
    {
        public string Id { get; } = id;

        public string Name { get; set; } = id;

        public string FileName { get; set; } = string.Empty;

        /// <summary>
        /// A null tags argument gives an empty collection.
        /// </summary>
        public TagCollection Tags { get; } = tags ?? new();

        public string TagText => Tags.ToString();

        public void AddTag(string key, string value) => Tags.Add(key, value);
    }

    /// <summary>
    /// Files of a document, given by path or read from a stream.
    /// </summary>
    public class FileCollection
    {
        private readonly List<(string Name, string? Path, byte[]? Content)> _files = [];

        /// <summary>
        /// Only the path is kept. A missing or unreadable file fails later, in Read.
        /// </summary>
        public void AddFile(string filePath) => _files.Add((Path.GetFileName(filePath), filePath, null));

        public void AddStream(string fileName, Stream stream)
        {
            using var memoryStream = new MemoryStream();
            // Copies from the stream's current position now, so the caller may close the stream
            // afterwards. This method does not dispose it.
            stream.CopyTo(memoryStream);
            _files.Add((fileName, null, memoryStream.ToArray()));
        }

        /// <summary>
        /// Reads each file; relative paths are taken from the given folder.
        /// </summary>
        internal IEnumerable<(string Name, byte[] Content)> Read(string folderPath = "")
            => _files.Select(file => (file.Name, file.Content ?? File.ReadAllBytes(Path.Combine(folderPath, file.Path!))));

        /// <summary>
        /// Joins the texts of the files with a blank line between them.
        /// </summary>
        public string ToText(string folderPath = "")
            => string.Join("\n\n", Read(folderPath).Select(file => ExtractText(file.Name, file.Content)));

        /// <summary>
        /// The text of a Word (.docx) or plain text file.
        /// </summary>
        internal static string ExtractText(string fileName, byte[] content)
        {
            if (Path.GetExtension(fileName).Equals(".docx", StringComparison.OrdinalIgnoreCase))
            {
                using var document = WordprocessingDocument.Open(new MemoryStream(content), false);
                // A package with no body yields no paragraphs and so an empty string.
                var paragraphs = document.MainDocumentPart?.Document?.Body?.Descendants<Paragraph>() ?? [];
                return string.Join("\n", paragraphs.Select(paragraph => paragraph.InnerText));
            }

            using var reader = new StreamReader(new MemoryStream(content), Encoding.UTF8, detectEncodingFromByteOrderMarks: true);
            var text = reader.ReadToEnd();
            // Binary files such as images or PDFs usually decode to text with NUL characters, and
            // are rejected here rather than stored as garbage text.
            if (text.Contains('\0'))
            {
                throw new MemoryException($"{fileName} is neither a text nor a Word file.");
            }
            return text;
        }
    }
}

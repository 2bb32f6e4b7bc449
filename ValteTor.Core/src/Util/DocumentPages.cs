using System.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace ValteTor.Core.Util;

public class DocumentPage
{
    public int? Number { get; set; }
    public string Content { get; set; } = string.Empty;
}

/// <summary>
/// Reads the text of each page of a PDF.
/// </summary>
public sealed class PdfReader : IDisposable
{
    private PdfDocument? _document;

    public List<DocumentPage> Read(string path)
    {
        _document?.Dispose();
        _document = PdfDocument.Open(path);
        return _document.GetPages()
            .Select(page => new DocumentPage { Number = page.Number, Content = ContentOrderTextExtractor.GetText(page) })
            .ToList();
    }

    public void Dispose() => _document?.Dispose();
}

/// <summary>
/// Writes work results page by page into one text file: each page starts with its label in
/// brackets (when it has one) and ends with a form feed, so TextReader reads the pages back.
/// </summary>
public class WorkOutputHandler(string path)
{
    public const char PAGE_BREAK = '\f';

    private readonly StringBuilder _output = new();

    public void Build(string content, string pageLabel)
    {
        if (!string.IsNullOrEmpty(pageLabel))
        {
            _output.AppendLine($"[{pageLabel}]");
        }

        _output.AppendLine(content).Append(PAGE_BREAK).AppendLine();
    }

    public void EndBuild()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path))!);
        File.WriteAllText(path, _output.ToString());
    }
}

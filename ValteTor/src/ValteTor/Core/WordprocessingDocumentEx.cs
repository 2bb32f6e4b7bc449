/*
 * Adds extension methods for an Open XML word-processing document. Initialize creates the main
 * part with an empty body, which both ReadText and AppendText require. Those two throw
 * InvalidOperationException when the main part or the body is missing. ReadText returns each
 * paragraph's text on its own line, in document order. AppendText adds the given text as a new
 * last paragraph.
 */
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ValteTor.Core;

public static class WordprocessingDocumentEx
{
    public static void Initialize(this WordprocessingDocument document)
    {
        MainDocumentPart mainPart = document.AddMainDocumentPart();
        mainPart.Document = new Document();
        mainPart.Document.AppendChild(new Body());
    }

    public static string ReadText(this WordprocessingDocument wordprocessingDocument)
    {
        var sb = new StringBuilder();

        var mainPart = wordprocessingDocument.MainDocumentPart;
        if (mainPart == null)
        {
            throw new InvalidOperationException("The main document part is missing.");
        }

        var body = mainPart.Document.Body;
        if (body == null)
        {
            throw new InvalidOperationException("The document body is missing.");
        }

        // Descendants also reaches paragraphs nested inside other elements, such as table cells,
        // so their text is included, one line per paragraph.
        foreach (var paragraph in body.Descendants<Paragraph>())
        {
            sb.AppendLine(paragraph.InnerText);
        }

        return sb.ToString();
    }

    public static void AppendText(this WordprocessingDocument wordprocessingDocument, string text)
    {
        if (text == null)
        {
            throw new ArgumentNullException(nameof(text));
        }

        var mainPart = wordprocessingDocument.MainDocumentPart;
        if (mainPart == null)
        {
            throw new InvalidOperationException("The main document part is missing.");
        }

        var body = mainPart.Document.Body;
        if (body == null)
        {
            throw new InvalidOperationException("The document body is missing.");
        }

        // AppendChild returns the child it appended, so this chain builds Paragraph, then Run,
        // then Text, each nested in the one before.
        body.AppendChild(new Paragraph())
            .AppendChild(new Run())
            .AppendChild(new Text(text));
    }
}

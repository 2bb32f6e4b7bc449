using System.Text;
using System.Text.RegularExpressions;

namespace ValteTor.Core;

/// <summary>
/// Splits long texts for the model: into sentences, and into chunks of whole sentences.
/// </summary>
public static partial class LongTextHandler
{
    public const int MAX_HANDLING_LENGTH = 3000;

    [GeneratedRegex(@"(?<=[.!?。！？])\s+|\r?\n")]
    private static partial Regex SentenceBoundaryRegex();

    [GeneratedRegex(@"[.!?。！？][""'”’)\]]*(?=\s|$)")]
    private static partial Regex SentenceEndRegex();

    public static List<string> SplitToSentence(string text)
    {
        return SentenceBoundaryRegex().Split(text).Select(sentence => sentence.Trim()).Where(sentence => sentence.Length > 0).ToList();
    }

    /// <summary>
    /// Whole sentences gathered into chunks of at most MAX_HANDLING_LENGTH characters (a longer
    /// sentence is a chunk of its own).
    /// </summary>
    public static List<string> ToHandlingSentence(string text)
    {
        var chunks = new List<string>();
        var chunk = new StringBuilder();
        foreach (var sentence in SplitToSentence(text))
        {
            if (chunk.Length > 0 && chunk.Length + sentence.Length + 1 > MAX_HANDLING_LENGTH)
            {
                chunks.Add(chunk.ToString());
                chunk.Clear();
            }

            chunk.Append(chunk.Length > 0 ? " " : string.Empty).Append(sentence);
        }

        if (chunk.Length > 0)
        {
            chunks.Add(chunk.ToString());
        }

        return chunks;
    }

    /// <summary>
    /// Joins the sentence the previous page left unfinished (context) to this page's text, and keeps
    /// back this page's own unfinished last sentence as the next context.
    /// </summary>
    public static (string Text, string Context) TidyUp(string text, string context)
    {
        var combined = $"{context} {text}".Trim();
        var lastEnd = SentenceEndRegex().Matches(combined).LastOrDefault();
        if (lastEnd is null)
        {
            return (combined, string.Empty);
        }

        var end = lastEnd.Index + lastEnd.Length;
        return (combined[..end].Trim(), combined[end..].Trim());
    }
}

/// <summary>
/// Splits a long transcript (words without sentence marks) into parts the model can segment.
/// </summary>
public class LongSttHandler
{
    public const int MAX_HANDLING_WORDS = 300;

    public List<string> SplitToWords(string text)
    {
        return text.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    /// <summary>
    /// The first MAX_HANDLING_WORDS words as text, and the words that remain.
    /// </summary>
    public (string HandlingText, List<string> RemainPart) Split(List<string> words)
    {
        return (string.Join(" ", words.Take(MAX_HANDLING_WORDS)), words.Skip(MAX_HANDLING_WORDS).ToList());
    }

    /// <summary>
    /// Puts an unfinished sentence back in front of the words that remain.
    /// </summary>
    public List<string> BuildRemainPart(string handlingText, List<string> remainPart)
    {
        return SplitToWords(handlingText).Concat(remainPart).ToList();
    }

    public string ToString(List<string> sentences)
    {
        return string.Join(Environment.NewLine, sentences);
    }
}

// Stands in for the unserved GenerativeAI (Gemini SDK) package: a file sent inline with a prompt
// (StartChatParams: chat options, none of which the connectors set).
namespace GenerativeAI.Classes
{
    public class FileObject(byte[] bytes, string fileName)
    {
        internal byte[] Bytes => bytes;

        internal string MimeType => Path.GetExtension(fileName).ToLowerInvariant() switch
        {
            ".png" => "image/png",
            ".jpg" or ".jpeg" => "image/jpeg",
            ".webp" => "image/webp",
            ".gif" => "image/gif",
            ".heic" => "image/heic",
            ".pdf" => "application/pdf",
            _ => "application/octet-stream",
        };
    }
}

namespace GenerativeAI.Methods
{
    public class StartChatParams;
}

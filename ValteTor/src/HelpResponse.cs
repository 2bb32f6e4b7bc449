/// <summary>
/// Holds the body text of a fetched page, set once at construction.
/// </summary>
public class HelpResponse
{
    public HelpResponse(string content)
    {
        Content = content;
    }

    public string Content { get; }
}

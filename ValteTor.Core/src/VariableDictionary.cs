/*
 * Named string values for the running functions, in a dictionary whose names ignore case. The
 * indexer getter returns an empty string for a name that is not set, and Set stores null as an
 * empty string. VariableDictionaryConverter reads and writes the whole set as a plain JSON object
 * of strings, and reading goes through Set, so the case-insensitive rules apply to loaded data
 * too.
 */
using System.Collections;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ValteTor.Core;

/// <summary>
/// Named string values (names ignore case); "input" and "context" are the two every function knows.
/// A name that is not set reads as an empty string.
/// </summary>
public class VariableDictionary : IEnumerable<KeyValuePair<string, string>>
{
    public const string INPUT_KEY = "input";
    public const string CONTEXT_KEY = "context";

    /// <summary>
    /// "Input" and "input" are one entry. Setting either one replaces the value, and the key keeps
    /// the casing it was first stored with.
    /// </summary>
    private readonly Dictionary<string, string> _variables = new(StringComparer.OrdinalIgnoreCase);

    public VariableDictionary()
    {
    }

    public VariableDictionary(string input)
    {
        UpdateInput(input);
    }

    public string Input => this[INPUT_KEY];

    public string this[string name]
    {
        // Unlike TryGetValue, this cannot tell an unset name from one set to an empty string.
        get => _variables.TryGetValue(name, out var value) ? value : string.Empty;
        set => _variables[name] = value;
    }

    public void Set(string name, string? value) => _variables[name] = value ?? string.Empty;

    public void UpdateInput(string? input) => Set(INPUT_KEY, input);

    public void UpdateContext(string? context) => Set(CONTEXT_KEY, context);

    /// <summary>
    /// After this, the context reads as empty, as after UpdateContext(null), but ContainsKey
    /// returns false.
    /// </summary>
    public void ClearContext() => _variables.Remove(CONTEXT_KEY);

    public bool ContainsKey(string name) => _variables.ContainsKey(name);

    public bool TryGetValue(string name, out string value) => _variables.TryGetValue(name, out value!);

    public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => _variables.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class VariableDictionaryConverter : JsonConverter<VariableDictionary>
{
    public override VariableDictionary Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        var result = new VariableDictionary();
        // A JSON null gives an empty dictionary. Keys that differ only in case, such as "A" and
        // "a", collapse into one entry, and the one read last wins.
        foreach (var (name, value) in JsonSerializer.Deserialize<Dictionary<string, string>>(ref reader, options) ?? [])
        {
            result.Set(name, value);
        }

        return result;
    }

    public override void Write(Utf8JsonWriter writer, VariableDictionary value, JsonSerializerOptions options)
    {
        JsonSerializer.Serialize(writer, value.ToDictionary(pair => pair.Key, pair => pair.Value), options);
    }
}

/*
 * A script is a list of character sections, assigned only at initialization.
 */
namespace ValteTor.Service;

public class Script
{
    public List<CharacterSection> Sections { get; init; }
}

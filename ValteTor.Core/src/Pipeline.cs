/*
 * Looks up the functions of the skill named Pipeline in the shared skill store. It also keeps, for
 * each instance, a list of functions to run.
 */
namespace ValteTor.Core;

/// <summary>
/// The Pipeline skill's functions, looked up in the skill store, and the functions one
/// generation runs in turn (Initialize sets Generate).
/// </summary>
public class Pipeline
{
    private const string SKILL_NAME = "Pipeline";

    /// <summary>
    /// Each property queries the store with its own name on every read. The result therefore
    /// follows later registrations, and it is null while the store is unset or lacks that function.
    /// </summary>
    public static ISkillFunction? Translate => Find(nameof(Translate));
    public static ISkillFunction? Summarize => Find(nameof(Summarize));
    public static ISkillFunction? NoteGeneration => Find(nameof(NoteGeneration));
    public static ISkillFunction? SentenceSegmentation => Find(nameof(SentenceSegmentation));
    public static ISkillFunction? Generate => Find(nameof(Generate));
    public static ISkillFunction? AgentChat => Find(nameof(AgentChat));
    public static ISkillFunction? Image => Find(nameof(Image));
    public static ISkillFunction? SearchPreview => Find(nameof(SearchPreview));
    public static ISkillFunction? PromptPreview => Find(nameof(PromptPreview));
    public static ISkillFunction? GenerateForMemory => Find(nameof(GenerateForMemory));
    public static ISkillFunction? GeneratePrompt => Find(nameof(GeneratePrompt));
    public static ISkillFunction? GenerateTaskTip => Find(nameof(GenerateTaskTip));
    public static ISkillFunction? ImprovePrompt => Find(nameof(ImprovePrompt));

    public List<ISkillFunction> SkillFunctions { get; } = [];

    public void Initialize()
    {
        // Clearing first means repeated calls leave a single entry instead of stacking Generate.
        SkillFunctions.Clear();
        SkillFunctions.Add(Generate!);
    }

    private static ISkillFunction? Find(string functionName) => AIWorkEnv.SkillStore?.FindFunction(SKILL_NAME, functionName);
}

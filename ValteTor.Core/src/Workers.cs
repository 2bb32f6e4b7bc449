using ValteTor.Core.Function;

namespace ValteTor.Core;

public interface IInstructionWorker
{
    Task<ChatHistory> GenerateAsync(GenerationRequest request, CancellationToken cancellationToken = default);
}

public interface IAudioWorker
{
    Task RunTtsAsync(TtsRequest request);
}

/// <summary>
/// The variables the running functions read: the input, the context and named values.
/// </summary>
public class WorkerContext(VariableDictionary variables)
{
    public VariableDictionary Variables { get; } = variables;
}

/// <summary>
/// What a worker is built for, and the skill store and context that all workers share.
/// </summary>
public class AIWorkEnv
{
    public static ISkillStore? SkillStore { get; set; }

    public static WorkerContext WorkerContext { get; set; } = new(new VariableDictionary());

    public AIWorkTypeKind WorkType { get; set; }
    public PilotWorkerTypeKind PilotWorkerType { get; set; }
    public AIServiceTypeKind ServiceType { get; set; }
    public string OutputFolderPath { get; set; } = string.Empty;
    public string DocumentFolderPath { get; set; } = string.Empty;
}

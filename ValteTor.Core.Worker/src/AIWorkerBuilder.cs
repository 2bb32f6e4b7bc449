/*
 * Creates workers from an AIWorkEnv. Build picks a text worker or a navigation worker from the
 * environment's work type, and the other methods create memory, audio, image and vision workers.
 * The memory builders make one embedding connector that is shared by a SimpleVectorDb and an
 * in-process pipeline orchestrator. SemanticMemory then pairs that orchestrator with a
 * SearchClient over the same vector store. Build loads the skill store for Assist workers before
 * returning them, so callers get an InstructionWorker that is ready to run skills.
 */
using ValteTor.Core.Function;
using ValteTor.Memory;
using ValteTor.Memory.Pipeline;
using ValteTor.Service;

namespace ValteTor.Core.Worker;

public static class AIWorkerBuilder
{
    public static AIWorker Build(AIWorkEnv workEnv)
    {
        // NullWorker is the fallback. Build returns it for any work type other than Assist and
        // Navigation, and for a Navigation environment whose PilotWorkerType is neither Plan nor
        // Pace.
        AIWorker? worker = new NullWorker(workEnv);
        switch (workEnv.WorkType)
        {
            case AIWorkTypeKind.Assist:
                var instructionWorker = new InstructionWorker(workEnv);
                // Loading here sets AIWorkEnv.SkillStore, which the expert agents look up their
                // functions in.
                instructionWorker.LoadSkillStore();
                worker = instructionWorker;
                break;
            case AIWorkTypeKind.Navigation:
            {
                {
                    switch (workEnv.PilotWorkerType)
                    {
                        case PilotWorkerTypeKind.Plan:
                            // Each navigator gets its matching plan worker through the init-only
                            // PlanWorker property, which Agent.PlanAsync requires.
                            worker = new PlanNavigator(workEnv) { PlanWorker = new PlanNavigatorWorker(workEnv) };
                            break;
                        case PilotWorkerTypeKind.Pace:
                            worker = new PacePilot(workEnv) { PlanWorker = new PaceNavigatorPlanWorker(workEnv) };
                            break;
                    }

                    break;
                }
            }
        }

        return worker;
    }

    public static MemoryWorker BuildMemoryWorker(AIWorkEnv workEnv)
    {
        // BuildMemoryWorker always returns the persistent kind; the volatile builder has to be
        // called by name.
        return BuildServerlessMemoryWorker(workEnv);
    }

    private static MemoryWorker BuildServerlessMemoryWorker(AIWorkEnv workEnv)
    {
        var fileStorageConfig = SimpleFileStorageConfig.Persistent;
        // Both stores write under the environment's output folder, while the orchestrator reads
        // source documents from DocumentFolderPath instead.
        fileStorageConfig.OutputFolderPath = workEnv.OutputFolderPath;
        var fileStorage = new SimpleFileStorage(fileStorageConfig);
        var embeddingServiceConnector = AIServiceProvider.ProvideEmbeddingServiceConnector();

        var vectorDbConfig = SimpleVectorDbConfig.Persistent;
        vectorDbConfig.OutputFolderPath = workEnv.OutputFolderPath;
        var vectorDb = new SimpleVectorDb(vectorDbConfig, embeddingServiceConnector);

        var inProcessPipelineOrchestrator =
            new InProcessPipelineOrchestrator(fileStorage, vectorDb, embeddingServiceConnector, workEnv.DocumentFolderPath);
        var searchClient = new SearchClient(vectorDb);
        var memory = new SemanticMemory(inProcessPipelineOrchestrator, searchClient);
        return new MemoryWorker(workEnv, memory);
    }

    public static MemoryWorker BuildVolatileMemoryWorker(AIWorkEnv workEnv)
    {
        var fileStorage = new SimpleFileStorage(SimpleFileStorageConfig.Volatile);
        var embeddingServiceConnector = AIServiceProvider.ProvideEmbeddingServiceConnector();
        var vectorDb = new SimpleVectorDb(SimpleVectorDbConfig.Volatile, embeddingServiceConnector);
        var llmServiceConnector
            = AIServiceProvider.ProvideTextServiceConnector(Setting.Instance.AIService.Vendor);
        // Unlike the persistent builder, this one sets no output or document folder, and the
        // orchestrator receives an empty document folder path.
        var inProcessPipelineOrchestrator
            = new InProcessPipelineOrchestrator(
                fileStorage, vectorDb, embeddingServiceConnector, "");
        var searchClient = new SearchClient(vectorDb);
        var memory = new SemanticMemory(inProcessPipelineOrchestrator, searchClient);
        return new MemoryWorker(workEnv, memory);
    }

    public static AudioWorker BuildAudioWorker(AIWorkEnv workEnv)
    {
        return new AudioWorker(workEnv);
    }

    public static ImageWorker BuildImageWorker(AIWorkEnv workEnv)
    {
        return new ImageWorker(workEnv);
    }

    public static VisionWorker BuildVisionWorker(AIWorkEnv workEnv)
    {
        return new VisionWorker(workEnv);
    }
}

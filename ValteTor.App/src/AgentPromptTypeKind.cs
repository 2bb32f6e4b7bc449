/*
 * Lists the agents a chat of the main window can start with. The main window fills its agent combo
 * box with every value, in declaration order, and first selects DefaultWithChain, because the
 * field holding the choice starts at zero.
 */
namespace ValteTor.App;

/// <summary>
/// The agent whose prompt starts a chat of the main window (MainWindow.GenerateWithAgentAsync).
/// </summary>
public enum AgentPromptTypeKind
{
    DefaultWithChain,
    GeneralAgent,
    LanguageTutor,
    ReadingAnalysisTutor,
    WritingAgent,
    PromptiusEngineer,
    DalleFullPromptSpecialist,
    SoraUltraDetailedSpecialist,
    RoganMindPodcastProducer,
    YouTuberPromptSpecialist,
    DaVinciTwitter,
    BulletproofProblemSolver,
    ClearConciseReport,
    OgilvianCollaborativeAI,
    WhiteboardAgent,
    ProjectorGammaGenerator,
    Prodigo,
    PlanMakerSpecialist,
    VercelV0Prompt,
    SimulaProgrammingTutor,
    CodeGenAgent,
    PrompterLinus,
    Python_Code_Tutor,
    PythonCodeTutor,
    BlockchainDevelopmentTutor,
    MathTutorEthan,
    EnglishSpeakingTutorEthan,
    AIPoweredTodoAssistant,
    StartupInnovationPartner,
    JobTransitionAssistant,
    BizPlanCreationAgent,
    /// <summary>
    /// Members take implicit values counting up from zero in this order, so inserting a member
    /// shifts the value of every member after it.
    /// </summary>
    UserDefined1,
    UserDefined2,
    UserDefined3
}

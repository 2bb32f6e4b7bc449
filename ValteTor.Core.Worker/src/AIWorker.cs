/*
 * Abstract base that binds each worker to the work environment it was constructed with.
 */
namespace ValteTor.Core.Worker;

public abstract class AIWorker
{

    protected AIWorker(AIWorkEnv workEnv)
    {
        WorkEnv = workEnv;
    }

    #region Public Properties
    public AIWorkEnv WorkEnv { get; }
    /// <summary>
    /// Stays null until a caller assigns it, and can be replaced at any time.
    /// </summary>
    public IAIServiceConnector? ServiceConnector { get; set; }

    #endregion
}

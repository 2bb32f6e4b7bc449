/*
 * Runs a user prompt through plan-then-execute with a PlanPlanWorker, which builds the plan by
 * parsing XML from the model. Model settings come from global configuration, and a locale
 * instruction is added to the prompt. Failures are logged and swallowed, so results reach callers
 * only through the agent's events.
 */
using ValteTor.Core.Exception;
using ValteTor.Core.Skill.Inline;
using ValteTor.Core.Skill.System;
using ValteTor.Service;
using ValteTor.Util;

namespace ValteTor.Core.Worker;

public class MyAIPlan : PlanPilot
{
    #region Constructors

    /// <summary>
    /// Skill names passed to planning as the request's excluded list.
    /// </summary>
    private readonly List<string> _excludedSkills;
    private readonly string _localeAnswerRequest;

    public MyAIPlan(AIWorkEnv workEnv, ITextServiceConnector serviceConnector, string localeAnswerRequest)
        : base(workEnv, serviceConnector)
    {
        _excludedSkills =
        [
            nameof(AgentSkill),
            nameof(StandardSkill),
            nameof(TextSkill),
            nameof(StoryCasterSkill),
            nameof(ResearchUserSupportSkill),
            nameof(MarketDataSkill),
            nameof(TradeSkill),
        ];

        // Assigned in the constructor because the property is init-only; this is the worker
        // planning uses.
        PlanWorker = new PlanPlanWorker(WorkEnv, serviceConnector);

        _localeAnswerRequest = localeAnswerRequest;
    }

    #endregion Constructors

    #region Methods

    public async Task ExecuteAsync(string prompt)
    {
        AIServiceVendorKind vendor = Setting.Instance.AIService.Vendor;

        bool isUsePreview = ModelSetting.IsUsePreviewModel;
        bool isUseInference = ModelSetting.IsUseInferenceModel;
        bool isUseLightweight = ModelSetting.IsUseLightweightModel;
        LlmServiceSetting serviceSetting = ServiceSettingProvider.ProvideServiceSetting(
            vendor,
            isUsePreview,
            isUseInference,
            isUseLightweight,
            false,
            false);

        // The locale instruction goes on its own line after the user's text.
        prompt += Environment.NewLine + _localeAnswerRequest;

        AgentRunRequest request = new(prompt, _excludedSkills, serviceSetting);

        try
        {
            await FirstPlanAndRun(request);
        }
        catch (System.Exception e)
        {
            // A CoreException from an unparsable plan ends up here too; it is logged, and the
            // method then returns normally.
            LogHandler.Error(e, e.Message);

            return;
        }
    }

    #endregion Methods
}

/*
 * Runs a user prompt through plan-then-execute with a PacePlanWorker. It first picks model
 * settings from global configuration and appends a locale instruction to the prompt. Failures are
 * logged and swallowed, so results and progress reach callers only through the agent's events.
 */
using ValteTor.Core.Exception;
using ValteTor.Core.Skill.Inline;
using ValteTor.Core.Skill.System;
using ValteTor.Service;
using ValteTor.Util;

namespace ValteTor.Core.Worker;

public class MyAIPace : PacePilot
{
    #region Constructors

    /// <summary>
    /// Skill names passed to planning as the request's excluded list.
    /// </summary>
    private readonly List<string> _excludedSkills;
    private readonly string _localeAnswerRequest;

    public MyAIPace(AIWorkEnv workEnv, ITextServiceConnector serviceConnector, string localeAnswerRequest)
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

        // The plan worker has to be set here because the property is init-only, and planning reads
        // it.
        PlanWorker = new PacePlanWorker(WorkEnv, serviceConnector);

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
            // Any exception, including a planning failure, is logged, and the method then returns
            // normally.
            LogHandler.Error(e, e.Message);

            return;
        }
    }

    #endregion Methods
}

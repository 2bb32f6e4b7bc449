/*
 * Runs a research workflow on top of PacePilot. ExecuteAsync starts an agent run whose extra user
 * rule asks the user for research options: topic, method, stage count, tone, citation format and
 * word count. Research asks the model to break the main query into sub-queries. For each one it
 * runs a web search and writes a step summary in the caller's chat history, then merges all
 * summaries into a final report in a fresh history. Every model call goes through AnswerToText and
 * RunAsync, which read the reply as the last entry of the request's chat history.
 */
using ValteTor.Core.Meta;
using ValteTor.Core.Function;
using ValteTor.Core.Function.Vendors;
using ValteTor.Core.Skill;
using ValteTor.Memory;
using ValteTor.Service;
using ValteTor.Skill;

namespace ValteTor.Core.Worker.Meta;

public class ResearchPilot : PacePilot
{
    /// <summary>
    /// Used only in ExecuteAsync, where it is appended verbatim after two newlines at the end of
    /// the user rule.
    /// </summary>
    private readonly string _localeAnswerRequest;
    /// <summary>
    /// One list per instance, passed unchanged as the skill-name argument of every AgentRunRequest
    /// this class builds.
    /// </summary>
    private readonly List<string> _excludedSkills = ["AgentSkill", "StandardSkill", "TextSkill", "UserSupportSkill", "WebViewSkill", "TradeSkill", "PythonSkill", "FileSystemSkill", "CodingSkill"];

    public ResearchPilot(AIWorkEnv workEnv, IAIServiceConnector serviceConnector, string localeAnswerRequest) : base(workEnv, serviceConnector)
    {
        _localeAnswerRequest = localeAnswerRequest;
        // The plan worker shares this pilot's work environment and connector.
        PlanWorker = new PacePlanWorker(workEnv, serviceConnector);
    }

    public async Task ExecuteAsync()
    {
        // The vendor and the three model flags come from global settings, so they reflect whatever
        // is configured when ExecuteAsync runs. The remaining arguments are fixed for this call.
        var vendor = ValteTor.Service.Setting.Instance.AIService.Vendor;
        var useAdvancedModel = ModelSetting.IsUsePreviewModel;
        var useInferenceModel = ModelSetting.IsUseInferenceModel;
        var useLightweightModel = ModelSetting.IsUseLightweightModel;
        var serviceSetting = ServiceSettingProvider.ProvideServiceSetting(vendor, useAdvancedModel, useInferenceModel, useLightweightModel, false, false, 0, 0.7f);
        // The $$ raw string makes {{...}} the interpolation syntax, so only the two newlines and
        // the locale request are substituted into the text.
        var additionalUserRule =
$$"""

You need to receive options from the user for a research project. Provide the user with requests and sample.

## Requests
Please fill out the following items to create a research plan.

**Topic:** Clearly state the topic you want to research.
**Method:** Choose a method to collect and analyze data.
**Number of Research Stages:** Determine how many stages the research process will be divided into. (Enter a number between 3 and 10.)
**Report Tone:** Choose the overall tone of the report. (Choose from: Objective, Formal, Analytical, Persuasive, Informative, Explanatory, Descriptive, Critical, Comparative, Speculative, Reflective, Narrative, Humorous, Optimistic, Pessimistic)
**Report Format:** Choose the citation style for the report. (Choose from: APA, MLA, Chicago, IEEE, Harvard, Vancouver)
**Total Report Word Count:** Enter the total expected word count of the report as a number.

## Sample
Here's a research plan written according to the sample format. Refer to it to create your own plan.

Research
- Topic: Psychological Impact of Social Media on Adolescents
- Method: Survey and analysis of related papers
- Number of Stages: 5

Report
- Tone: Informative
- Format: APA
- Total Word Count: 2000 words{{Environment.NewLine}}{{Environment.NewLine}}{{_localeAnswerRequest}}
""";
        // The last constructor argument is left null for this run.
        var runRequest = new AgentRunRequest(additionalUserRule, _excludedSkills, serviceSetting, null);

        // Failures are logged and then rethrown, so the caller still sees the original exception.
        try
        {
            await FirstPlanAndRun(runRequest);
        }
        catch (System.Exception e)
        {
            LogHandler.Error(e, e.Message);
            throw;
        }
    }

    /// <summary>
    /// onResearchPlanGenerated must be non-null because it is invoked directly, while
    /// onStepExecuted may be null. The passed history is mutated: a system message plus one
    /// question and answer per step are added to it. The returned history is a different one,
    /// namely the report's. With an empty plan list no steps run and the report is written from an
    /// empty Information block.
    /// </summary>
    public async Task<(ChatHistory chatHistory, ResearchResult result)> Research(ChatHistory chatHistory, ResearchMethodInfo researchMethod, Action<List<string>> onResearchPlanGenerated, Action<string> onStepExecuted, bool isLocale = true)
    {
        var researchPlans = await GenerateResearchPlan(researchMethod);

        onResearchPlanGenerated.Invoke(researchPlans);

        var stepResults = new List<string>();
        var reportWritingInstruction =
"""
You are a skilled report writer specializing in synthesizing research findings into cohesive, well-structured reports. 
Your expertise lies in organizing information logically, maintaining consistency in tone and style, and effectively communicating complex ideas. 
You excel at transforming detailed research summaries into clear, comprehensive, and engaging reports.
""";

        if (isLocale)
        {
            // When isLocale is true, an extra sentence asking for a Korean reply is added to the
            // system instruction.
            reportWritingInstruction += $"{Environment.NewLine}{Environment.NewLine}한국어로 응답해 주세요.";
        }

        // The system message is added once before the loop, so every step sees it along with all
        // earlier steps' prompts and answers.
        chatHistory.AddSystemMessage(reportWritingInstruction);

        foreach(var plan in researchPlans)
        {
            onStepExecuted?.Invoke($"단계별 계획: {plan}");

            // Each step uses a default service setting and sets Input to the sub-query. That Input
            // is what SearchAsync searches for and what RunAsync writes into the worker's input
            // variable.
            var request = new GenerationRequest(new Pipeline(), new LlmServiceSetting(), chatHistory)
            {
                Input = plan
            };
            // Images are requested in the search results. If searching is not possible the step is
            // written from an empty Information section.
            var searchResults = await SearchAsync(request, true);
            var stepResult = await ExecuteStep(request, researchMethod, searchResults);

            onStepExecuted?.Invoke($"단계별 수행 결과: {stepResult}");

            stepResults.Add(stepResult);
        }

        // The report uses a new history, so the step conversation is not sent again. It sees only
        // the collected step results.
        chatHistory = await GenerateReport(researchMethod, stepResults);

        var report = chatHistory.LastContent.Content;
        
        // Step results are joined with "\n" here, but GenerateReport joins them with
        // Environment.NewLine.
        return (chatHistory, new ResearchResult(researchMethod.Research, report, string.Join("\n", stepResults)));
    }

    /// <summary>
    /// Every non-empty line of the model's reply becomes one step, including any numbering or
    /// introductory line. For example, "1. A\n\n2. B\r\n" yields ["1. A", "2. B"], because
    /// TrimEntries strips the trailing "\r" and RemoveEmptyEntries drops the blank line.
    /// </summary>
    private async Task<List<string>> GenerateResearchPlan(ResearchMethodInfo researchMethod)
    {
        // StepRange is inserted as-is into "Generate ... sub-queries", so its text decides how
        // many steps the model is asked for.
        var subQueryRule =
$$"""

# Comprehensive Research Sub-Query Generator

## Main Research Query: {{researchMethod.Research}}

## Instructions:
Generate  {{researchMethod.StepRange}} specific sub-queries that will help in comprehensively researching this topic. Each sub-query should:

1. Cover different aspects or angles of the main query
2. Be more specific and focused than the main query
3. Help in gathering diverse and relevant information

## Sub-Query Categories:
Please include sub-queries that address:
- Historical context and development
- Theoretical frameworks and methodologies
- Current debates and controversies
- Demographic impacts and variations
- Cultural and geographical differences
- Ethical considerations and challenges
- Practical applications and real-world implications
- Emerging trends and future directions
- Intersections with related fields
- Limitations of current research
- Key figures and influential research
- Policy and regulatory considerations
- Illustrative case studies
- Technological influences and transformations

## Output Format:
Present each sub-query on a separate line, numbered sequentially.

## Benefits:
This structured approach will:
- Systematize your research scope
- Enable multi-dimensional analysis
- Deepen your understanding beyond general information
- Identify information gaps
- Provide structure for literature review
- Ensure balanced perspectives
- Improve research efficiency
- Help structure your final paper or report
""";
        // A fresh history keeps the sub-query prompt out of the caller's conversation. The request
        // has no Input, so RunAsync leaves the worker's input variable unchanged.
        var chatHistory = ChatHistoryProvider.Provide();
        chatHistory.AddUserMessage(subQueryRule);

        var serviceSetting = new LlmServiceSetting();
        var request = new GenerationRequest(new Pipeline(), serviceSetting, chatHistory);
        await AnswerToText(request);

        return [.. chatHistory.LastContent.Content.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)];
    }

    /// <summary>
    /// Adds the step prompt to the request's own history, which is the shared one from Research.
    /// The model's reply is read back as the last entry of that history.
    /// </summary>
    private async Task<string> ExecuteStep(GenerationRequest request, ResearchMethodInfo researchMethod, string searchResults)
    {
        // The final {researchMethod} placeholder inserts the object's ToString() result at the end
        // of the prompt.
        var stepWriteRule =
$"""

Information: {searchResults}

Based on the research summaries provided, please write a comprehensive report. The report should be well-structured, informative, and in-depth, presenting a clear and logical narrative. Strive to write the report using relevant and necessary information provided.

Please follow these guidelines in your report:

*   Review all research summaries carefully.
*   Organize the information logically with clear transitions.
*   Maintain a consistent {researchMethod.Tone.Description} tone throughout the document.
*   Incorporate key findings, data, and insights from the research summaries.
*   Use clear and concise language.
*   Include relevant charts, graphs, tables, or images if applicable. You may use images that were included in the Information, with proper attribution if available.
*   Provide a strong introduction outlining the report's purpose and main points.
*   Conclude with a summary of key takeaways and any recommendations.
*   Use appropriate headings and subheadings.
*   Formulate your own concrete and valid opinion based on the given information, avoiding general conclusions.
*   Write the report with markdown syntax and {researchMethod.Format} format.
*   Use in-text citation references in {researchMethod.Format} format with markdown hyperlinks placed at the end of the sentence or paragraph that references them like this: (in-text citation).

**Reference List:**

*   Only include URLs in a reference list at the end of the report in {researchMethod.Format} format if specific URLs were provided in the source information. Do not create or invent URLs. If no URLs were provided, simply list the sources without links.
*   For URLs, ensure they are complete and properly encoded within the link markdown. If a URL appears incomplete, note it in [brackets] after the reference.

Write all used source document names at the end of the report as references, ensuring no duplicated sources.

{researchMethod}
""";
        var chatHistory = request.ChatHistory;
        chatHistory.AddUserMessage(stepWriteRule);

        await AnswerToText(request);

        return chatHistory.LastContent.Content;
    }

    /// <summary>
    /// Returns the whole history rather than the text, so Research can both read the last reply and
    /// hand the history back to its caller.
    /// </summary>
    private async Task<ChatHistory> GenerateReport(ResearchMethodInfo researchMethod, List<string> stepContents)
    {
        var searchResults = string.Join(Environment.NewLine, stepContents);
        // Unlike the step prompt, this one names the main query and the minimum word count. It
        // ends with the additional comment and a ban on code blocks.
        var reportWriteRule =
$"""

Information: {searchResults}

Based on the research summaries provided in the Information, please write a comprehensive report answering the following query or task: {researchMethod.Research}

The report should be well-structured, informative, and in-depth, with a minimum of {researchMethod.TotalWords} words. Strive to write a report using relevant and necessary information provided.

Please follow these guidelines in your report:

*   Review all the research summaries carefully.
*   Organize the information into a logical structure, creating a coherent narrative.
*   Ensure smooth transitions between different sections of the report.
*   Maintain a consistent {researchMethod.Tone.Description} tone throughout the document.
*   Incorporate key findings, data, and insights from the research summaries.
*   Use clear and concise language to explain complex concepts.
*   Include relevant charts, graphs, tables, or images if applicable. You may use images that were included in the Information.
*   Provide a strong introduction outlining the report's purpose and main points.
*   Conclude with a summary of key takeaways and any recommendations.
*   Use appropriate headings and subheadings to improve readability.
*   Determine your own concrete and valid opinion based on the given information. Do NOT defer to general and meaningless conclusions.
*   Write the report with markdown syntax and {researchMethod.Format} format.
*   Use in-text citation references in {researchMethod.Format} format with markdown hyperlinks placed at the end of the sentence or paragraph that references them like this: (in-text citation).

**Reference List:**

*   Only include URLs in a reference list at the end of the report in {researchMethod.Format} format if specific URLs were provided in the source information. Do not create or invent URLs. If no URLs were provided, simply list the sources without links.
*   For URLs, ensure the full URL is included without truncation. If a URL appears incomplete, make a note of it in [brackets] after the reference.

Write all used source document names at the end of the report as references, ensuring no duplicated sources.

{researchMethod.AdditionalComment}

[IMPORTANT]: Do not use markdown code blocks in your response.
""";
        var chatHistory = ChatHistoryProvider.Provide();
        chatHistory.AddUserMessage(reportWriteRule);

        var serviceSetting = new LlmServiceSetting();
        var request = new GenerationRequest(new Pipeline(), serviceSetting, chatHistory);
        await AnswerToText(request);

        return chatHistory;
    }

    /// <summary>
    /// Returns an empty string unless both the request input and the configured search API key are
    /// non-blank. Otherwise it searches the input with the configured vendor and result count.
    /// </summary>
    private async Task<string> SearchAsync(GenerationRequest request, bool includeImages = false)
    {
        var searchEngineVendor = Service.Setting.Instance.AIService.SearchEngineVendor;
        var searchEngineApiKey = Service.Setting.Instance.AIService.SearchEngineApiKey;

        if (!string.IsNullOrWhiteSpace(request.Input) && !string.IsNullOrWhiteSpace(searchEngineApiKey))
        {
            var searchEngine = new Service.SearchEngine(searchEngineVendor, searchEngineApiKey);
            var searchResultCount = Service.Setting.Instance.AIService.SearchResultNumber;
            // A new search engine object is created on every call. Nothing is cached between
            // steps.
            return await searchEngine.SearchAsync(request.Input, searchResultCount, 0, includeImages);
        }

        return string.Empty;
    }

    /// <summary>
    /// Every generation in this class runs through the Pipeline.AgentChat function. The returned
    /// history is the same one the caller reads LastContent from.
    /// </summary>
    private async Task<ChatHistory> AnswerToText(GenerationRequest request)
    {
        return await RunAsync(Pipeline.AgentChat, request);
    }

    private async Task<ChatHistory> RunAsync(ISkillFunction function, GenerationRequest request)
    {
        // The worker's input variable is updated only for non-blank input. A blank input keeps the
        // previous value.
        if (!string.IsNullOrWhiteSpace(request.Input))
        {
            AIWorkEnv.WorkerContext.Variables.UpdateInput(request.Input);
        }

        // A connector is first resolved from the request's vendor. When the vendor is NotSet it is
        // replaced by the pilot's own ServiceConnector, and the cast throws if that connector is
        // not an ITextServiceConnector.
        ITextServiceConnector connector = AIServiceProvider.ProvideTextServiceConnector(request.Vendor);

        if (request.Vendor == AIServiceVendorKind.NotSet)
        {
            connector = (ITextServiceConnector)ServiceConnector;
        }

        return await function.RunAsync(connector, request.ServiceSetting, request.ChatHistory);
    }
}

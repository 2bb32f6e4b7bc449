/*
 * Writes a research report in three phases. The model first splits the query into sub-queries. For
 * each sub-query a web search runs and the model writes a section from the results. Finally the
 * model merges all sections into one report of at least the requested length. Every model call
 * goes through RunAsync with the AgentChat pipeline, and each phase uses its own chat history, so
 * sections never see one another's conversation.
 */
using ValteTor.Core.Meta;
using ValteTor.Service;
using ValteTor.Util;
using System.Web;

namespace ValteTor.Core.Worker.Meta
{
    /// <summary>
    /// Pilot for drafting documents.
    /// </summary>
    public class DraftingPilot : MetaPilot
    {
        public DraftingPilot(AIWorkEnv workEnv, IAIServiceConnector serviceConnector)
            : base(workEnv, serviceConnector)
        {
        }

        /// <summary>
        /// Calls run one after another, so a plan of five sub-queries costs one planning call, five
        /// searches, five section calls and one report call.
        /// </summary>
        public async Task<(ChatHistory chatHistory, ResearchResult researchResult)> Execute(
            string research,
            string researchMethod,
            AgentTone tone,
            string format,
            int totalWords,
            string stepRange)
        {
            // Each non-blank line of the model's answer becomes one step; if the answer yields no
            // lines, the loop is skipped and the report is written from empty Information.
            List<string> researchPlan =
                await GenerateResearchPlan(query: research, stepRange: stepRange);

            List<string> stepResults = [];

            // Shared persona for every section-writing conversation.
            string systemMessage = "You are a skilled report writer specializing in synthesizing research findings into cohesive, well-structured reports. Your expertise lies in organizing information logically, maintaining consistency in tone and style, and effectively communicating complex ideas. You excel at transforming detailed research summaries into clear, comprehensive, and engaging reports.";

            ChatHistory chatHistory;

            foreach (string step in researchPlan)
            {
                // A fresh history per step keeps each section's conversation separate from earlier
                // steps.
                chatHistory = new ChatHistory(systemMessage);

                // Input carries the sub-query: it is the search text and also the value RunAsync
                // writes into the worker's input variable before the model call.
                GenerationRequest request = new(new Pipeline(), new LlmServiceSetting(), chatHistory, null)
                {
                    Input = step
                };

                // Passing true asks for images in the results; a skipped search returns an empty
                // string, and the section prompt then has no search results.
                string search = await SearchAsync(request, true);

                // The section prompt itself does not contain the sub-query; the step reaches
                // RunAsync only through request.Input.
                string executedStep = await ExecuteStep(
                    request: request,
                    researchMethod, search,
                    tone: tone,
                    format: format // markdown, html
                    );

                stepResults.Add(executedStep);
            }

            // The final call sees the sections joined by newlines, the original query and the word
            // target, in a new history without the section persona.
            chatHistory = await GenerateReport(
                research: research,
                researchMethod: researchMethod,
                stepContents: stepResults,
                tone: tone,
                format: format,
                totalWords: totalWords);

            // The report is the last message in the returned history.
            string report = chatHistory.LastContent.Content;

            // The factsheet joins the raw section texts with line feeds and keeps them alongside
            // the merged report.
            ResearchResult researchResult = new(
                research: research,
                review: report,
                factsheet: string.Join("\n", stepResults));

            return (chatHistory, researchResult);
        }

        /// <summary>
        /// Asks the model for sub-queries and splits its reply into lines; the number of steps is
        /// whatever the reply holds, not a parsed count.
        /// </summary>
        private async Task<List<string>> GenerateResearchPlan(string query, string stepRange)
        {
            string prompt = $"Given the main research query: '{query}' Generate {stepRange} specific sub-queries that would help in comprehensively researching this topic.  " +
                  "List each sub-query of the planning process on a separate line. These sub-queries should: " +
$"{Environment.NewLine}1.Cover different aspects or angles of the main query" +
$"{Environment.NewLine}2.Be more specific and focused than the main query" +
$"{Environment.NewLine}3.Help in gathering diverse and relevant information";

            // The prompt seeds the history through the same constructor Execute uses for its
            // system message, and no Input is set on this request.
            ChatHistory chatHistory = new(prompt);

            GenerationRequest request = new(new Pipeline(), new LlmServiceSetting(), chatHistory, null);

            // The reply is read back from chatHistory rather than from the return value, so this
            // relies on the call appending the answer to the history it was given.
            await AnswerToText(request);

            // The split is on line feeds, trims each line and drops blank ones: "a\r\n\r\nb" gives
            // two steps, while numbering stays part of a step and an introductory line is a step
            // of its own.
            return new List<string>(
                chatHistory.LastContent.Content.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        }

        /// <summary>
        /// Appends the section prompt to the step's history and returns the model's reply; tone and
        /// format are placed into the guidelines, and researchMethod goes last.
        /// </summary>
        private async Task<string> ExecuteStep(
            GenerationRequest request,
            string researchMethod,
            string searchResults,
            AgentTone tone,
            string format)
        {
            // format fills both the markdown instruction and the citation style, so "html" gives
            // "markdown syntax and html format".
            string stepPrompt =
                $@"Information: {string.Join(Environment.NewLine, searchResults)}
Based on the research summaries provided in the Information, please write a comprehensive report.
The report should be well-structured, informative, in-depth, and comprehensive. Strive to write the report as long as you can using all relevant and necessary information provided.
Please follow all of these guidelines in your report:
- Review all the research summaries carefully.
- Organize the information into a logical structure, creating a coherent narrative.
- Ensure smooth transitions between different sections of the report.
- Maintain a consistent {tone.Description} tone throughout the document.
- Incorporate key findings, data, and insights from the research summaries.
- Use clear and concise language to explain complex concepts.
- Include relevant charts, graphs, tables, or images if applicable. You may use images that were included in the Information.
- Provide a strong introduction that outlines the report's purpose and main points.
- Conclude with a summary of key takeaways and any recommendations.
- Add appropriate headings and subheadings to improve readability.
- Determine your own concrete and valid opinion based on the given information. Do NOT defer to general and meaningless conclusions.
- Write the report with markdown syntax and {format} format.
- Use in-text citation references in {format} format with markdown hyperlinks placed at the end of the sentence or paragraph that references them like this: (in-text citation).
- Only include URLs in a reference list at the end of the report in {format} format if specific URLs were provided in the source information. Do not create or invent URLs. If no URLs were provided, simply list the sources without links.
- When including URLs:
  1. Replace any spaces in the URL with '%20'.
  2. Ensure the full URL is included without truncation.
  3. If the URL contains special characters, encode them properly (e.g., '&' becomes '%26').
  4. Double-check that the entire URL is contained within the link markdown.
- If a URL appears to be incomplete or truncated, make a note of it in [brackets] after the reference.
- Write all used source document names at the end of the report as references, ensuring no duplicated sources.
- When using images from the Information, incorporate them appropriately within the report and provide proper attribution if available.

Important: Generate the report section by section. Begin with the introduction of the report, focusing on creating a document that effectively communicates the findings and insights from the research process while addressing the specific query or task provided.
{researchMethod}";

            // This is the history created in Execute, so the section prompt follows the system
            // persona.
            ChatHistory chatHistory = request.ChatHistory;

            chatHistory.AddUserMessage(stepPrompt);

            await AnswerToText(request);

            // The last message is the reply the model call appended.
            return chatHistory.LastContent.Content;
        }

        /// <summary>
        /// Builds the merge prompt from all sections and returns the whole history, so the caller
        /// reads the report from its last message.
        /// </summary>
        private async Task<ChatHistory> GenerateReport(
            string research,
            string researchMethod,
            List<string> stepContents,
            AgentTone tone,
            string format,
            int totalWords)
        {
            // With no steps the Information part is empty.
            string content = string.Join(Environment.NewLine, stepContents);

            // Unlike the section prompt, this one names the original query and sets a minimum
            // length: totalWords of 2000 gives "a minimum of 2000 words".
            string reportPrompt =
                $@"Information: {content}
Based on the research summaries provided in the Information, please write a comprehensive report answering the following query or task: {research}
The report should be well-structured, informative, in-depth, and comprehensive, with a minimum of {totalWords} words. Strive to write the report as long as you can using all relevant and necessary information provided.
Please follow all of these guidelines in your report:

- Review all the research summaries carefully.
- Organize the information into a logical structure, creating a coherent narrative.
- Ensure smooth transitions between different sections of the report.
- Maintain a consistent {tone.Description} tone throughout the document.
- Incorporate key findings, data, and insights from the research summaries.
- Use clear and concise language to explain complex concepts.
- Include relevant charts, graphs, tables, or images if applicable. You may use images that were included in the Information.
- Provide a strong introduction that outlines the report's purpose and main points.
- Conclude with a summary of key takeaways and any recommendations.
- Add appropriate headings and subheadings to improve readability.
- Determine your own concrete and valid opinion based on the given information. Do NOT defer to general and meaningless conclusions.
- Write the report with markdown syntax and {format} format.
- Use in-text citation references in {format} format with markdown hyperlinks placed at the end of the sentence or paragraph that references them like this: (in-text citation).
- Only include URLs in a reference list at the end of the report in {format} format if specific URLs were provided in the source information. Do not create or invent URLs. If no URLs were provided, simply list the sources without links.
- When including URLs:
  1. Replace any spaces in the URL with '%20'.
  2. Ensure the full URL is included without truncation.
  3. If the URL contains special characters, encode them properly (e.g., '&' becomes '%26').
  4. Double-check that the entire URL is contained within the link markdown.
- If a URL appears to be incomplete or truncated, make a note of it in [brackets] after the reference.
- Write all used source document names at the end of the report as references, ensuring no duplicated sources.
- When using images from the Information, incorporate them appropriately within the report and provide proper attribution if available.

Begin with the introduction of the report, focusing on creating a document that effectively communicates the findings and insights from the research process while addressing the specific query or task provided.
{researchMethod}";

            // An empty history is used, so the report call carries no system persona.
            ChatHistory chatHistory = new ChatHistory();

            chatHistory.AddUserMessage(reportPrompt);

            GenerationRequest request = new(new Pipeline(), new LlmServiceSetting(), chatHistory, null);

            await AnswerToText(request);

            return chatHistory;
        }

        /// <summary>
        /// Runs a web search for request.Input using the vendor, API key and result count from
        /// global settings, and returns the results as one string.
        /// </summary>
        private async Task<string> SearchAsync(GenerationRequest request, bool includeImages = false)
        {
            SearchEngineVendorKind engineVendor = Setting.Instance.AIService.SearchEngineVendor;
            string apiKey = Setting.Instance.AIService.SearchEngineApiKey;

            // The search is skipped when there is no query text or no API key; the empty result
            // then reaches the section prompt as blank Information.
            if (!string.IsNullOrWhiteSpace(request.Input) && !string.IsNullOrWhiteSpace(apiKey))
            {
                // A new engine is built on every call, so a change to the settings applies from
                // the next step on.
                SearchEngine searchEngine = new(engineVendor, apiKey);

                int searchResultNumber = Setting.Instance.AIService.SearchResultNumber;

                return await searchEngine.SearchAsync(
                    request.Input,
                    searchResultNumber,
                    0,
                    includeImages
                );
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Every model call in this class goes through the AgentChat pipeline.
        /// </summary>
        private async Task<ChatHistory> AnswerToText(GenerationRequest request)
        {
            return await RunAsync(Pipeline.AgentChat, request);
        }

        /// <summary>
        /// Runs a skill function against the request's own history and settings, using a text
        /// connector chosen by the request's vendor.
        /// </summary>
        private async Task<ChatHistory> RunAsync(ISkillFunction function, GenerationRequest request)
        {
            // The shared input variable is only overwritten when Input has text, so requests
            // without Input, such as the planning and report calls, run with whatever input the
            // previous call left.
            if (!string.IsNullOrWhiteSpace(request.Input))
            {
                AIWorkEnv.WorkerContext.Variables.UpdateInput(request.Input);
            }

            // The provider is asked first; when the vendor is None, the worker's own connector
            // replaces that result, and it must implement ITextServiceConnector for the cast to
            // succeed.
            ITextServiceConnector connector = AIServiceProvider.ProvideTextServiceConnector(request.Vendor);
            if (request.Vendor == AIServiceVendorKind.None)
            {
                connector = (ITextServiceConnector)ServiceConnector;
            }

            // The function receives request.ChatHistory, which callers read back afterwards.
            return await function.RunAsync(connector, request.ServiceSetting, request.ChatHistory);
        }
    }
}

/*
 * Runs a research pipeline through one InstructionWorker. First, one model call turns the main
 * query into sub-queries. Next, each sub-query is searched and written up as its own section in a
 * fresh chat. Last, one call merges all section texts into a single report. Every stage reads the
 * model's reply as the last message of the ChatHistory it passed in, so each stage relies on the
 * call appending its answer there. Tone, format, research method and word count only shape prompt
 * text.
 */
using ValteTor.Core.Worker;

namespace ValteTor.Core.Worker.GPTResearcher
{
    public class ResearchAgent
    {
        /// <summary>
        /// All search and generation calls in every stage go through this one worker.
        /// </summary>
        InstructionWorker instructionWorker;

        public ResearchAgent( InstructionWorker instructionWorker )
        {
            this.instructionWorker = instructionWorker;
        }

        /// <summary>
        /// Returns the final report chat and a ResearchResult. Summary is the report's last
        /// message, and StepResults is the section texts joined with "\n". stepRange goes verbatim
        /// into the planning prompt, so the number of steps is however many lines the model
        /// returns.
        /// </summary>
        public async Task<(ChatHistory, ResearchResult)> Conduct(string research, string researchMethod, AgentTone tone, string format, int totalWords,
                                                                 string stepRange, bool isStepConfirmation)
        {
            var researchPlan = await GenerateResearchPlan(research, stepRange);

            List<string> stepResults = new List<string>();
            // The same system message starts every step chat. It is not used for the planning or
            // final-report chats.
            string systemMessage = "You are a skilled report writer specializing in synthesizing research findings into cohesive, well-structured reports. " +
                                    "Your expertise lies in organizing information logically, maintaining consistency in tone and style, and effectively " +
                                    "communicating complex ideas. You excel at transforming detailed research summaries into clear, comprehensive, " +
                                    "and engaging reports.";

            // Steps run one after another, each with one search and one generation. If the plan is
            // empty, the loop is skipped and the final report gets an empty Information block.
            foreach (var step in researchPlan)
            {
                // A fresh history per step keeps one section's prompt and answer out of the next
                // step's context.
                ChatHistory chatHistory = new ChatHistory(systemMessage);
                // Input carries the sub-query, which the search below works from. Pipeline and
                // LlmServiceSetting are defaults.
                GenerationRequest request = new GenerationRequest(new Pipeline(), new LlmServiceSetting(), chatHistory)
                {
                    Input = step
                };
                
                
                // The text this search returns becomes the Information block of the step prompt.
                string searchResults = await instructionWorker.SearchAsync(request, true);
                // The same request is passed on, so the step prompt and answer are appended to
                // this step's chat after the system message.
                string stepContent = await ExecuteStep(request, researchMethod, searchResults, tone, format);
                stepResults.Add(stepContent);
            }

            // The final report is built from the written sections, not from the raw search
            // results.
            ChatHistory report = await GenerateReport(research, researchMethod, stepResults, tone, format, isStepConfirmation, totalWords);
            string summary = report.LastContent.Content;

            // For example, sections "A" and "B" give StepResults "A\nB".
            return (report, new ResearchResult(research, summary, string.Join("\n", stepResults)));
        }

        /// <summary>
        /// Each non-blank line of the model's reply becomes one sub-query. A reply "1. X\n2. Y\n\n"
        /// gives ["1. X", "2. Y"]: numbering is kept and blank lines are dropped. A reply "X\r\nY"
        /// gives "X" and "Y", because each line is trimmed.
        /// </summary>
        private async Task<List<string>> GenerateResearchPlan(string query, string stepRange)
        {
            var prompt = $"Given the main research query: '{query}' Generate {stepRange} specific sub-queries that would help in comprehensively researching this topic. " +
                                     $" List each sub-query of the planning process on a separate line. These sub-queries should: {Environment.NewLine}" +
                                     $"1.Cover different aspects or angles of the main query{Environment.NewLine}" +
                                     $"2.Be more specific and focused than the main query{Environment.NewLine}" +
                                     $"3.Help in gathering diverse and relevant information";
            
            // The whole planning prompt is the system message the history is created with; the
            // query is the request's input, so the user's message is the query itself.
            ChatHistory chatHistory = new ChatHistory(prompt);
            // The returned value is not used. The reply is read back from chatHistory below.
            await instructionWorker.AnswerToText(new GenerationRequest(new Pipeline(), new LlmServiceSetting(), chatHistory, query));

            return new List<string>(chatHistory.LastContent.Content.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
        }

        private async Task<string> ExecuteStep(GenerationRequest request, string researchMethod, string searchResults, AgentTone tone, string format)
        {
            // searchResults is a single string, so String.Join returns it unchanged, and
            // Information is the raw search text. researchMethod is appended last, after the
            // guidelines.
            var userPromptTemplate = $"Information: {String.Join(Environment.NewLine, searchResults)}\r\n" +
            "Based on the research summaries provided in the Information, please write a comprehensive report.\r\n" +
            "The report should be well-structured, informative, in-depth, and comprehensive. Strive to write the report as long as you can using all relevant and necessary information provided.\r\n" +
            "Please follow all of these guidelines in your report:\r\n" +
            "- Review all the research summaries carefully.\r\n" +
            "- Organize the information into a logical structure, creating a coherent narrative.\r\n" +
            "- Ensure smooth transitions between different sections of the report.\r\n" +
            $"- Maintain a consistent {tone.Description} tone throughout the document.\r\n" +
            "- Incorporate key findings, data, and insights from the research summaries.\r\n" +
            "- Use clear and concise language to explain complex concepts.\r\n" +
            "- Include relevant charts, graphs, tables, or images if applicable. You may use images that were included in the Information.\r\n" +
            "- Provide a strong introduction that outlines the report's purpose and main points.\r\n" +
            "- Conclude with a summary of key takeaways and any recommendations.\r\n" +
            "- Add appropriate headings and subheadings to improve readability.\r\n" +
            "- Determine your own concrete and valid opinion based on the given information. Do NOT defer to general and meaningless conclusions.\r\n" +
            $"- Write the report with markdown syntax and {format} format.\r\n" +
            $"- Use in-text citation references in {format} format with markdown hyperlinks placed at the end of the sentence or paragraph that references them like this: (in-text citation).\r\n" +
            $"- Only include URLs in a reference list at the end of the report in {format} format if specific URLs were provided in the source information. Do not create or invent URLs. If no URLs were provided, simply list the sources without links.\r\n" +
            $"- When including URLs:\r\n" +
            $"  1. Replace any spaces in the URL with '%20'.\r\n" +
            $"  2. Ensure the full URL is included without truncation.\r\n" +
            $"  3. If the URL contains special characters, encode them properly (e.g., '&' becomes '%26').\r\n" +
            $"  4. Double-check that the entire URL is contained within the link markdown.\r\n" +
            $"- If a URL appears to be incomplete or truncated, make a note of it in [brackets] after the reference.\r\n" +
            $"- Write all used source document names at the end of the report as references, ensuring no duplicated sources.\r\n" +
            $"- When using images from the Information, incorporate them appropriately within the report and provide proper attribution if available.\r\n" +
            $"\r\n" +
            $"Important: Generate the report section by section. Begin with the introduction of the report, focusing on creating a document that effectively communicates the findings and insights from the research process while addressing the specific query or task provided.\r\n" +
            $"{researchMethod}";

            // This history already holds the step's system message. Adding the user prompt gives
            // the model a system message plus this one instruction.
            var chatHistory = request.ChatHistory;
            chatHistory.AddUserMessage(userPromptTemplate); 
            
            // The answer is expected to land in request.ChatHistory, which is the same object as
            // chatHistory here.
            await instructionWorker.AnswerToText(request);

            return chatHistory.LastContent.Content;
        }

        /// <summary>
        /// Unlike the step prompts, this prompt names the research query and asks for at least
        /// totalWords words.
        /// </summary>
        private async Task<ChatHistory> GenerateReport(string research, string researchMethod, List<string> stepContents, AgentTone tone, string format, bool isStepConfirmation, int totalWords)
        {
            // When isStepConfirmation is false, this is empty and leaves only a blank line in the
            // prompt.
            var confirmationPrompt = isStepConfirmation ? "Important : Generate the report section by section." +
                "After completing each section, state 'Moving on to the next section.' " +
                "This will allow for review of each part and provision of additional instructions if needed."
                : string.Empty;

            // Sections are joined with Environment.NewLine here, while ResearchResult joins them
            // with "\n".
            var executeStepResultString = string.Join(Environment.NewLine, stepContents);

            var userPromptTemplate = $"Information: {executeStepResultString}\r\n" +
            $"Based on the research summaries provided in the Information, please write a comprehensive report answering the following query or task: {research}\r\n" +
            $"The report should be well-structured, informative, in-depth, and comprehensive, with a minimum of {totalWords} words. Strive to write the report as long as you can using all relevant and necessary information provided.\r\n" +
            "Please follow all of these guidelines in your report:\r\n" +
            "\r\n" +
            "- Review all the research summaries carefully.\r\n" +
            "- Organize the information into a logical structure, creating a coherent narrative.\r\n" +
            "- Ensure smooth transitions between different sections of the report.\r\n" +
            $"- Maintain a consistent {tone.Description} tone throughout the document.\r\n" +
            "- Incorporate key findings, data, and insights from the research summaries.\r\n" +
            "- Use clear and concise language to explain complex concepts.\r\n" +
            "- Include relevant charts, graphs, tables, or images if applicable. You may use images that were included in the Information.\r\n" +
            "- Provide a strong introduction that outlines the report's purpose and main points.\r\n" +
            "- Conclude with a summary of key takeaways and any recommendations.\r\n" +
            "- Add appropriate headings and subheadings to improve readability.\r\n" +
            "- Determine your own concrete and valid opinion based on the given information. Do NOT defer to general and meaningless conclusions.\r\n" +
            $"- Write the report with markdown syntax and {format} format.\r\n" +
            $"- Use in-text citation references in {format} format with markdown hyperlinks placed at the end of the sentence or paragraph that references them like this: (in-text citation).\r\n" +
            $"- Only include URLs in a reference list at the end of the report in {format} format if specific URLs were provided in the source information. Do not create or invent URLs. If no URLs were provided, simply list the sources without links.\r\n" +
            $"- When including URLs:\r\n" +
            $"  1. Replace any spaces in the URL with '%20'.\r\n" +
            $"  2. Ensure the full URL is included without truncation.\r\n" +
            $"  3. If the URL contains special characters, encode them properly (e.g., '&' becomes '%26').\r\n" +
            $"  4. Double-check that the entire URL is contained within the link markdown.\r\n" +
            $"- If a URL appears to be incomplete or truncated, make a note of it in [brackets] after the reference.\r\n" +
            $"- Write all used source document names at the end of the report as references, ensuring no duplicated sources.\r\n" +
            $"- When using images from the Information, incorporate them appropriately within the report and provide proper attribution if available.\r\n" +
            $"{confirmationPrompt}\r\n" +
            "Begin with the introduction of the report, focusing on creating a document that effectively communicates the findings and insights from the research process while addressing the specific query or task provided.\r\n" +
            $"{researchMethod}";
            
            // This chat has no system message, only the one user prompt.
            var chatHistory = new ChatHistory();
            chatHistory.AddUserMessage(userPromptTemplate);
            await instructionWorker.AnswerToText(new GenerationRequest(new Pipeline(), new LlmServiceSetting(), chatHistory));
            
            // The whole history is returned. Conduct takes its last message as the summary.
            return chatHistory;
        }
    }
}

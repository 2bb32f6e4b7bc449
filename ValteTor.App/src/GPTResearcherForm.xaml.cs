/*
 * A WPF window that runs a research request through a ResearchAgent and then lets the user
 * continue the conversation with follow-up prompts. The Run handler checks the query, normalizes
 * the step range and word count, awaits the agent, and writes the step results and summary into
 * the history box. Submit sends a prompt together with the stored chat history and appends the
 * reply, so it builds on whatever the last run or submit returned. The tone and format combo boxes
 * keep _tone and _format current for the next run, and both async paths disable the buttons while
 * they wait.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ValteTor.Core;
using ValteTor.Core.Worker;
using ValteTor.Core.Worker.GPTResearcher;
using ValteTor.Service;

namespace ValteTor.App
{
    using ValteTor.App.Properties;

    /// <summary>
    /// Interaction logic for GPTResearcherForm.xaml
    /// </summary>
    public partial class GPTResearcherForm : Window
    {
        /// <summary>
        /// One worker instance is shared by the ResearchAgent, by Submit's AnswerToText call and by
        /// the TextHandlingForm dialog.
        /// </summary>
        private readonly InstructionWorker _instructionWorker;
        /// <summary>
        /// Starts empty and is replaced by the history returned from each run and each successful
        /// submit, so follow-up prompts continue the latest conversation.
        /// </summary>
        private ChatHistory _chatHistory = new ChatHistory();
        /// <summary>
        /// These defaults match index 0 of both combo boxes, which Synch selects.
        /// </summary>
        private AgentTone _tone = new AgentTone(ToneTypeKind.Normal);
        private string _format = "APA";

        public GPTResearcherForm(InstructionWorker instructionWorker)
        {
            _instructionWorker = instructionWorker;

            InitializeComponent();

            // Runs after InitializeComponent, because the combo boxes exist only from then on.
            this.Synch();

            this.Localize();
        }

        private void Localize()
        {
            ResearchGroupBox.Header = StringResources.Research;
            PromptGroupBox.Header = StringResources.Prompt;
            ResearchMethodGroupBox.Header = StringResources.ResearchMethod;
            ResearchResultGroupBox.Header = StringResources.ResearchResult;

            TotalWordsTextBlock.Text = StringResources.TotalWords;

            ResearchStepsTextBlock.Text = StringResources.ResearchSteps;
            
            IsStepConfirmCheckBox.Content = StringResources.IsStepConfirm;

            RunButton.Content = StringResources.Run;

            TextHandlingButton.Content = StringResources.TextHandling;

            SubmitButton.Content = StringResources.Submit;

            // AccessText turns an underscore in the resource string into a keyboard access key for
            // the button.
            var content = new AccessText { Text = StringResources.CloseButton };
            CloseButton.Content = content;
        }

        private void Synch()
        {
            ToneComboBox.SelectedIndex = 0;
            FormatComboBox.SelectedIndex = 0;
        }

        private void OnCloseRequested(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        
        private async void ORunRequested(object sender, RoutedEventArgs e)
        {
            RunStateTextBlock.Text = StringResources.RunState;
            RunStateTextBlock.Visibility = Visibility.Visible;

            // An empty query hides the state text again and returns before any button is disabled.
            string? query = ResearchTextBox.Text;
            if (string.IsNullOrEmpty(query))
            {
                RunStateTextBlock.Visibility = Visibility.Hidden;
                System.Windows.MessageBox.Show(StringResources.ResearchErrorMessage);
                return;
            }

            string researchSteps = ResearchStepsTextBox.Text;
            // Fallback sent to the agent whenever the box is empty or its text can't be parsed.
            string formattedResearchSteps = "3 - 5";
            if (!string.IsNullOrEmpty(researchSteps))
            {
                // 3 - 5
                char separator = '-';
                // For example, "2-4" splits into "2" and "4", both parse, and the text is kept as
                // typed. " 7 " takes the else branch and becomes "7". "abc" or "1-2-3" parses in
                // neither branch and leaves "3 - 5".
                string[] researchStepsArray = researchSteps.Split(separator);
                if (researchStepsArray.Length == 2)
                {
                    bool isMinStepsValid = int.TryParse(researchStepsArray[0], out int minSteps);
                    bool isMaxStepsValid = int.TryParse(researchStepsArray[1], out int maxSteps);
                    if (isMinStepsValid && isMaxStepsValid)
                    {
                        formattedResearchSteps = researchSteps;
                    }
                }
                else
                {
                    bool bValid = int.TryParse(researchSteps, out int stepInt);
                    if (bValid)
                    {
                        formattedResearchSteps = stepInt.ToString();
                    }
                }
            }

            // Writes the value actually sent back into the box, so the user sees any fallback.
            ResearchStepsTextBox.Text = formattedResearchSteps;

            AIServiceVendorKind vendor = Setting.Instance.AIService.Vendor;
            bool isUsePreviewModel = Setting.Instance.AIService.IsUsePreviewModel;
            bool isUseLightweightModel = Setting.Instance.AIService.IsUseLightweightModel;
            ServiceSettingProvider.ProvideServiceSetting(
                vendor, isUsePreviewModel, isUseLightweightModel);

            // A non-numeric word count, including an empty box, becomes 1000 and is shown in the
            // box.
            if (!int.TryParse(TotalWordsTextBox.Text, out int totalWords))
            {
                totalWords = 1000;
                TotalWordsTextBox.Text = totalWords.ToString();
            }

            this.SyncButtons(false);

            try
            {
                bool isStepConfirm = IsStepConfirmCheckBox.IsChecked.GetValueOrDefault();
                ResearchAgent researchAgent = new(_instructionWorker);
                (ChatHistory chatHistory, ResearchResult researchResult) = await researchAgent
                    .Conduct(query, ResearchMethodTextBox.Text, _tone, _format, totalWords, formattedResearchSteps, isStepConfirm);
                // Stored so later Submit calls continue from the research conversation.
                _chatHistory = chatHistory;

                // Overwrites any earlier output with the query, date, a blank line, the step
                // heading and the step results. The next line then adds the final heading and the
                // summary after three line breaks.
                ExecuteHistoryTextBox.Text = $"{researchResult.Query}{Environment.NewLine}{researchResult.ResearchDate}{Environment.NewLine}" +
                    $"{Environment.NewLine}{StringResources.ResearchStepWriting}{Environment.NewLine}{researchResult.StepResults}";

                ExecuteHistoryTextBox.Text += $"{Environment.NewLine}{Environment.NewLine}{Environment.NewLine}{StringResources.ResearchFinalWriting}{Environment.NewLine}{researchResult.Summary}";
            }
            catch (Exception ex)
            {
                string title = StringResources.GeneralException_Title;
                // The message names the configured vendor, so a failure can be tied to the service
                // in use.
                string errorMsg = StringResources.GeneralException_Message + " " + Setting.Instance.AIService.Vendor.ToString() + ": " + ex.Message;
                System.Windows.MessageBox.Show(this, errorMsg, title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            this.SyncButtons(true);
            RunStateTextBlock.Visibility = Visibility.Hidden;
        }

        private void OnTextHandlingRequested(object sender, RoutedEventArgs e)
        {
            string? text = ExecuteHistoryTextBox.Text;
            // Only non-blank output opens the dialog. ShowDialog blocks this window until the
            // dialog closes.
            if (!string.IsNullOrWhiteSpace(text))
            {
                var textHandlingForm = new TextHandlingForm(text, _instructionWorker);
                textHandlingForm.ShowDialog();
            }
        }
        
        #region Format/Tone ComboBox
        private void OnToneChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = ToneComboBox.SelectedIndex;

            // Indexes 1 to 14 map to tones. Index 0, -1 (no selection) or any other value gives
            // Normal.
            ToneTypeKind toneType = ToneTypeKind.Normal;
            switch (selectedIndex)
            {
                case 1: toneType = ToneTypeKind.Formal; break;
                case 2: toneType = ToneTypeKind.Analytical; break;
                case 3: toneType = ToneTypeKind.Persuasive; break;
                case 4: toneType = ToneTypeKind.Informative; break;
                case 5: toneType = ToneTypeKind.Explanatory; break;
                case 6: toneType = ToneTypeKind.Descriptive; break;
                case 7: toneType = ToneTypeKind.Critical; break;
                case 8: toneType = ToneTypeKind.Comparative; break;
                case 9: toneType = ToneTypeKind.Speculative; break;
                case 10: toneType = ToneTypeKind.Reflective; break;
                case 11: toneType = ToneTypeKind.Narrative; break;
                case 12: toneType = ToneTypeKind.Humorous; break;
                case 13: toneType = ToneTypeKind.Optimistic; break;
                case 14: toneType = ToneTypeKind.Pessimistic; break;
            }
            _tone = new AgentTone(toneType);
        }

        private void OnFormatChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = FormatComboBox.SelectedIndex;

            // Indexes 1 to 5 map to citation styles. Any other index, including -1, gives APA.
            string format = "APA";
            switch (selectedIndex)
            {
                case 1: format = "MLA"; break;
                case 2: format = "Chicago"; break;
                case 3: format = "IEEE"; break;
                case 4: format = "Harvard"; break;
                case 5: format = "Vancouver"; break;
            }
            _format = format;
        }
        #endregion

        #region SubmitButton:Click/Enter
        private void OnSubmitRequested(object sender, RoutedEventArgs e)
        {
            this.Submit();
        }

        private void OnPromptTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl+Enter submits, and only while SubmitButton is enabled, so a busy request
            // blocks it. Plain Enter is left to the text box.
            if (SubmitButton.IsEnabled && (e.Key == Key.Enter && Keyboard.Modifiers == ModifierKeys.Control))
            {
                this.Submit();
            }
        }
        #endregion

        #region Private Method - Synch/Submit
        private void SyncButtons(bool isEnabled)
        {
            // The same four buttons are passed with the flag to FormUtils, for both disabling and
            // re-enabling.
            Button[] buttons = {
                RunButton,
                TextHandlingButton,
                SubmitButton,
                CloseButton,
            };
            FormUtils.SyncButtons(isEnabled, buttons);
        }

        /// <summary>
        /// The buttons are disabled and the state text shown before the prompt is checked. A blank
        /// prompt therefore only flashes the state text and re-enables the buttons.
        /// </summary>
        private async void Submit()
        {
            this.SyncButtons(false);

            RunStateTextBlock.Text = StringResources.Submiting;
            RunStateTextBlock.Visibility = Visibility.Visible;

            string? prompt = PromptTextBox.Text;
            if (!string.IsNullOrWhiteSpace(prompt))
            {
                AIServiceSetting aiServiceSetting = Setting.Instance.AIService;
                AIServiceVendorKind vendorKind = aiServiceSetting.Vendor;

                bool isUsePreviewModel = Setting.Instance.AIService.IsUsePreviewModel;
                bool isUseLightweightModel = Setting.Instance.AIService.IsUseLightweightModel;
                // Settings are read fresh on every submit, so changes to the vendor or model
                // choice apply to the next prompt.
                LlmServiceSetting serviceSetting =
                    ServiceSettingProvider.ProvideServiceSetting(vendorKind, isUsePreviewModel, isUseLightweightModel);

                Pipeline pipeline = new();

                // The request carries the stored history plus the new prompt. The returned history
                // replaces _chatHistory, and only its last content is appended to the output.
                GenerationRequest request = new(pipeline, serviceSetting, _chatHistory, prompt);

                try
                {
                    _chatHistory = await _instructionWorker.AnswerToText(request);
                    ExecuteHistoryTextBox.Text += System.Environment.NewLine + System.Environment.NewLine + _chatHistory.LastContent.Content;
                }
                catch (Exception ex)
                {
                    // Failures are appended to the output under the vendor name in brackets rather
                    // than shown in a dialog, and _chatHistory keeps its previous value.
                    string errMsg = StringResources.GeneralException_Message + " Problem: " + ex.Message;
                    this.ExecuteHistoryTextBox.Text += $"{Environment.NewLine}{Environment.NewLine}" + "[" + vendorKind.ToString() + "]" + Environment.NewLine + errMsg;
                }
            }

            RunStateTextBlock.Visibility = Visibility.Hidden;

            this.SyncButtons(true);
        }
        #endregion
    }
}

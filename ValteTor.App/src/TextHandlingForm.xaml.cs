/*
 * A WPF window runs AI text operations on a block of content: sentence segmentation, translation,
 * summary, note generation, and free-form prompts sent to one or more vendors. The working text
 * lives in _content and is shown in ContentTextBox. Each operation reads _content and appends
 * headers, results and error messages only to the text boxes, so edits made in the box take effect
 * only after the Update Content button copies it back. Every operation disables the buttons
 * through SyncButtons, shows a state text, and restores both at the end. Three checkbox-driven
 * flags choose chunking, multi-vendor calls and chat-history reuse, and values are passed to the
 * copilots through the shared AIWorkEnv.WorkerContext.Variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ValteTor.App.Properties;
using ValteTor.Core;
using ValteTor.Core.Worker;
using ValteTor.Service;

namespace ValteTor.App
{
    public partial class TextHandlingForm : Window
    {
        /// <summary>
        /// The text that every operation works on, set by the constructor, by
        /// OnUpdateContentButton, and replaced by the segmentation result.
        /// </summary>
        private string _content;
        private readonly InstructionWorker _instructionWorker;
        private readonly TextHandlingCopilot _textHandlingCopilot;

        /// <summary>
        /// These flags are set only by the checkbox handlers at the end of the class and are read
        /// when an operation uses them, not captured when it starts.
        /// </summary>
        private bool _isUseMultipleVendor;
        private bool _isUseAllText;
        private bool _isUseChat;

        public TextHandlingForm(string content, InstructionWorker instructionWorker)
        {
            _content = content;
            _instructionWorker = instructionWorker;
            _textHandlingCopilot = new TextHandlingCopilot(instructionWorker);

            this.InitializeComponent();

            // Sync must follow InitializeComponent because ContentTextBox only exists after the
            // XAML has loaded.
            this.Sync();
            this.Localize();
        }

        private void Localize()
        {
            this.Title = StringResources.TextHandlingForm_Title;
            this.WordsTextBlock.Text = StringResources.TextHandlingForm_WordsTextBlock;
            this.SummarySentenceCountTextBlock.Text = StringResources.KnowledgeBaseForm_SummarySentenceCount;
            this.SubmitButton.Content = StringResources.Submit;
            this.UpdateContentButton.Content = StringResources.UpdateContent;
            this.SentenceSegmentationButton.Content = StringResources.KnowledgeBaseForm_SentenceSegmentation;
            this.TranslateButton.Content = StringResources.Translate;
            this.SummaryButton.Content = StringResources.Summary;
            this.NoteButton.Content = StringResources.Note;
            this.IsAllTextHandlingCheckBox.Content = StringResources.KnowledgeBaseForm_IsAllTextHandling;
            this.IsUseMultipleAIVendorCheckBox.Content = StringResources.MultipleVendor;
            this.IsUseChatCheckBox.Content = StringResources.KnowledgeBaseForm_IsUseChat;
            this.ContentGroupBox.Header = StringResources.Content;
            this.PromptGroupBox.Header = StringResources.Prompt;
            this.AnswerGroupBox.Header = StringResources.Answer;

            // Wrapping the text in AccessText lets an underscore in the resource string mark the
            // button's keyboard access key.
            var accessText = new AccessText() { Text = StringResources.CloseButton };
            this.CloseButton.Content = accessText;
        }

        private void Sync()
        {
            this.ContentTextBox.Text = _content;
        }

        private async void OnSentenceSegmentationRequested(object sender, RoutedEventArgs e)
        {
            // With no content the handler returns silently, before any button or state text is
            // changed.
            if (string.IsNullOrEmpty(_content))
            {
                return;
            }

            this.HandlingStateTextBlock.Text = StringResources.TextHandlingForm_SentenceSegmentationState;
            this.HandlingStateTextBlock.Visibility = Visibility.Visible;

            this.SyncButtons(false);

            // The WordsTextBox value is stored under the key "words" in the shared worker context
            // before the copilot runs.
            AIWorkEnv.WorkerContext.Variables.Set("words", this.WordsTextBox.Text);
            var title = "[ " + StringResources.KnowledgeBaseForm_SentenceSegmentation + " ]";
            this.ContentTextBox.Text += Environment.NewLine + Environment.NewLine + title;

            try
            {
                var sentenceCopilot = new SentenceCopilot(_instructionWorker);
                await sentenceCopilot.SegmentSentenceAsync(_content);

                var builder = new StringBuilder();
                // Each sentence is preceded by a newline and followed by a line break, so
                // sentences end up separated by blank lines; for ["A","B"] the builder holds
                // "\r\nA\r\n\r\nB\r\n" and Trim leaves "A\r\n\r\nB".
                foreach (var sentenceText in sentenceCopilot.SegmentedSentenceTexts)
                {
                    builder.Append(Environment.NewLine);
                    builder.AppendLine(sentenceText);
                }

                // _content is replaced, so later translate, summary, note and prompt operations
                // work on the segmented text instead of the original.
                _content = builder.ToString().Trim();

                this.ContentTextBox.Text += Environment.NewLine + Environment.NewLine + _content;
            }
            catch (Exception ex)
            {
                var message = StringResources.GeneralException_Message + " Problem: " + ex.Message;
                this.ContentTextBox.Text += Environment.NewLine + message;
            }

            // The catch swallows the exception, so the state text is hidden and the buttons are
            // re-enabled on both success and failure.
            this.HandlingStateTextBlock.Visibility = Visibility.Hidden;

            this.SyncButtons(true);
        }

        private void OnSubmitRequested(object sender, RoutedEventArgs e)
        {
            this.Submit();
        }

        private void OnPromptTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The IsEnabled check stops Ctrl+Enter from starting a second submit while one is
            // already running. Modifiers must equal Control exactly, so Ctrl+Shift+Enter is
            // ignored.
            if (this.SubmitButton.IsEnabled && 
                e.Key == Key.Enter && Keyboard.Modifiers == ModifierKeys.Control)
            {
                this.Submit();
            }
        }

        private async void Submit()
        {
            // A blank prompt skips generation but still clears the prompt box and re-enables the
            // buttons.
            this.SyncButtons(false);

            this.GenerateTextStateTextBlock.Text = StringResources.Submiting;
            this.GenerateTextStateTextBlock.Visibility = Visibility.Visible;

            var prompt = this.PromptTextBox.Text;
            if (!string.IsNullOrWhiteSpace(prompt))
            {
                await this.GenerateAsync(prompt);
            }

            this.PromptTextBox.Text = string.Empty;
            this.GenerateTextStateTextBlock.Visibility = Visibility.Hidden;

            this.SyncButtons(true);
        }

        private async Task GenerateAsync(string prompt)
        {
            // The context is cleared before anything else so values left by an earlier operation
            // do not reach this request.
            AIWorkEnv.WorkerContext.Variables.ClearContext();

            // In chat mode the prompt is appended and the existing history is kept; otherwise the
            // history is cleared and the answer box is reset to just the prompt.
            if (_isUseChat)
            {
                this.AnswerTextBox.Text += prompt + Environment.NewLine;
            }
            else
            {
                ChatHistoryProvider.Provide().Clear();
                this.AnswerTextBox.Text = prompt;
            }

            var aiServiceSetting = Setting.Instance.AIService;

            List<string> handlingSentences;
            // Chunking applies only when whole-text mode is off and the content is not blank;
            // blank content becomes a one-item list holding _content, so each vendor is still
            // called once.
            if (!_isUseAllText && !string.IsNullOrWhiteSpace(_content))
            {
                handlingSentences = LongTextHandler.ToHandlingSentence(_content);
            }
            else
            {
                handlingSentences = new List<string> { _content };
            }

            var pipeline = new Pipeline();
            pipeline.Initialize();

            // A single request object is reused for every chunk and vendor; each vendor call
            // overwrites its ServiceSetting and Vendor before sending it, so the LlmServiceSetting
            // given here is replaced.
            var request = new GenerationRequest(pipeline, new LlmServiceSetting(), ChatHistoryProvider.Provide(), prompt);

            foreach (var sentence in handlingSentences)
            {
                // The worker context is pointed at the current chunk before that chunk's calls are
                // made.
                AIWorkEnv.WorkerContext.Variables.UpdateContext(sentence);
                // Only the main vendor call passes isMainVendor, so its reply alone re-initializes
                // the chat history. With three chunks and multiple vendors enabled, up to fifteen
                // calls run one after another.
                await this.GenerateAsync(aiServiceSetting.Vendor, aiServiceSetting.ApiKey, request, true);

                if (_isUseMultipleVendor)
                {
                    await this.GenerateAsync(aiServiceSetting.SupportVendor, aiServiceSetting.SupportApiKey, request);
                    await this.GenerateAsync(aiServiceSetting.ThirdVendor, aiServiceSetting.ThirdApiKey, request);
                    await this.GenerateAsync(aiServiceSetting.FourthVendor, aiServiceSetting.FourthApiKey, request);
                    await this.GenerateAsync(aiServiceSetting.FifthVendor, aiServiceSetting.FifthApiKey, request);
                }
            }
        }

        private async Task GenerateAsync(AIServiceVendorKind vendor, string apiKey, GenerationRequest request, bool isMainVendor = false)
        {
            // The preview and lightweight flags come from global settings, so every vendor in one
            // run uses the same model choice.
            var isUsePreviewModel = Setting.Instance.AIService.IsUsePreviewModel;
            var isUseLightweightModel = Setting.Instance.AIService.IsUseLightweightModel;
            var serviceSetting = ServiceSettingProvider.ProvideServiceSetting(vendor, isUsePreviewModel, isUseLightweightModel);
            request.ServiceSetting = serviceSetting;

            try
            {
                // A vendor set to None or lacking an API key is skipped silently and adds nothing
                // to the answer.
                if (vendor == AIServiceVendorKind.None || string.IsNullOrEmpty(apiKey))
                {
                    return;
                }

                request.Vendor = vendor;
                var chat = await _instructionWorker.GenerateAsync(request);

                // Each reply is tagged with its vendor name, and only the last message of the
                // returned chat is shown.
                this.AnswerTextBox.Text += Environment.NewLine + "[" + vendor.ToString() + "]" + Environment.NewLine + chat.LastContent.Content + Environment.NewLine;

                if (isMainVendor)
                {
                    ChatHistoryProvider.InitializeChat(chat);
                }
            }
            catch (Exception ex)
            {
                var text = StringResources.GeneralException_Message + " Problem: " + ex.Message;
                this.ContentTextBox.Text += Environment.NewLine + text;
                this.AnswerTextBox.Text += Environment.NewLine + Environment.NewLine + "[" + vendor.ToString() + "]" + Environment.NewLine + text;
            }
        }

        /// <summary>
        /// Unlike the prompt path, this path does not check for blank content; each caller guards
        /// against empty content before calling it.
        /// </summary>
        private async Task RunAsync(TextHandlingTypeKind textHandlingType)
        {
            List<string> handlingSentences;
            if (!_isUseAllText)
            {
                handlingSentences = LongTextHandler.ToHandlingSentence(_content);
            }
            else
            {
                handlingSentences = new List<string> { _content };
            }

            // With more than one chunk, each result is labelled and preceded by its source text; a
            // single chunk appends only the result.
            var isMultiple = handlingSentences.Count > 1;
            foreach (var handlingText in handlingSentences)
            {
                // Exceptions from the copilot propagate to the calling handler, which stops the
                // remaining chunks while earlier results stay in the box.
                var content = await _textHandlingCopilot.RunAsync(textHandlingType, handlingText);

                if (isMultiple)
                {
                    var targetText = $"{Environment.NewLine}{StringResources.TextHandlingForm_Target}: {Environment.NewLine}{handlingText}{Environment.NewLine}{Environment.NewLine}";
                    var resultText = $"{StringResources.TextHandlingForm_Result}: {Environment.NewLine}{content}{Environment.NewLine}";
                    ContentTextBox.Text += targetText;
                    ContentTextBox.Text += resultText;
                }
                else
                {
                    this.ContentTextBox.Text += Environment.NewLine + content;
                }
            }
        }

        private async void OnTranslateRequested(object sender, RoutedEventArgs e)
        {
            // Empty content writes a problem message and returns before the buttons are touched.
            if (string.IsNullOrEmpty(_content))
            {
                this.ContentTextBox.Text += StringResources.TextHandlingForm_TranslateProblem;
                return;
            }

            this.HandlingStateTextBlock.Text = StringResources.Traslating;
            this.HandlingStateTextBlock.Visibility = Visibility.Visible;

            this.SyncButtons(false);

            var content = $"{Environment.NewLine}{Environment.NewLine}{Environment.NewLine}[ {StringResources.Translate} ]";
            this.ContentTextBox.Text += content;

            try
            {
                await this.RunAsync(TextHandlingTypeKind.Translate);
            }
            catch (Exception ex)
            {
                var message = StringResources.GeneralException_Message + " Problem: " + ex.Message;
                this.ContentTextBox.Text += Environment.NewLine + message;
            }

            this.HandlingStateTextBlock.Visibility = Visibility.Hidden;

            this.SyncButtons(true);
        }

        private async void OnSummaryRequested(object sender, RoutedEventArgs e)
        {
            // A count that does not parse as an integer makes the handler return silently, just as
            // empty content does.
            var isConvert = int.TryParse(this.SummarySentenceCountTextBox.Text, out var count);

            if (string.IsNullOrEmpty(_content) || !isConvert)
            {
                return;
            }

            this.HandlingStateTextBlock.Text = StringResources.Summaring;
            this.HandlingStateTextBlock.Visibility = Visibility.Visible;

            this.SyncButtons(false);

            // The parsed count is stored under "sentences" in the shared context before the
            // summary runs.
            AIWorkEnv.WorkerContext.Variables.Set("sentences", count.ToString());

            if (isConvert)
            {
                var content = $"{Environment.NewLine}{Environment.NewLine}{Environment.NewLine}[ {StringResources.Summary} ]";
                this.ContentTextBox.Text += content;

                try
                {
                    await this.RunAsync(TextHandlingTypeKind.Summary);
                }
                catch (Exception ex)
                {
                    var message = StringResources.GeneralException_Message + " Problem: " + ex.Message;
                    this.ContentTextBox.Text += Environment.NewLine + message;
                }
            }

            this.HandlingStateTextBlock.Visibility = Visibility.Hidden;

            this.SyncButtons(true);
        }

        private async void OnNoteRequested(object sender, RoutedEventArgs e)
        {
            // Buttons are disabled before the empty-content check here, so the early-return branch
            // must restore the state text and the buttons itself.
            this.SyncButtons(false);

            this.HandlingStateTextBlock.Text = StringResources.Noting;
            this.HandlingStateTextBlock.Visibility = Visibility.Visible;

            if (string.IsNullOrEmpty(_content))
            {
                this.HandlingStateTextBlock.Visibility = Visibility.Hidden;
                this.SyncButtons(true);
                return;
            }

            var content = $"{Environment.NewLine}{Environment.NewLine}{Environment.NewLine}[ {StringResources.Note} ]";
            this.ContentTextBox.Text += content;
            try
            {
                await this.RunAsync(TextHandlingTypeKind.Notegen);
            }
            catch (Exception ex)
            {
                var message = StringResources.GeneralException_Message + " Problem: " + ex.Message;
                this.ContentTextBox.Text += Environment.NewLine + message;
            }

            this.HandlingStateTextBlock.Visibility = Visibility.Hidden;

            this.SyncButtons(true);
        }

        /// <summary>
        /// Only these seven buttons are toggled; the checkboxes and text boxes stay enabled while
        /// an operation runs.
        /// </summary>
        private void SyncButtons(bool isEnabled)
        {
            FormUtils.SyncButtons(isEnabled, this.UpdateContentButton, this.SentenceSegmentationButton, this.SubmitButton, 
                this.TranslateButton, this.SummaryButton, this.NoteButton, this.CloseButton);
        }

        private void OnCloseRequested(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OnIsUseMultipleAiServicesCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            _isUseMultipleVendor = true;
        }

        private void OnIsUseMultipleAiServicesCheckBoxUnChecked(object sender, RoutedEventArgs e)
        {
            _isUseMultipleVendor = false;
        }

        private void OnUpdateContentButton(object sender, RoutedEventArgs e)
        {
            // The whole box text, including any appended headers and results, becomes the content
            // for later operations.
            _content = this.ContentTextBox.Text;
        }

        private void OnIsUseAllTextCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            _isUseAllText = true;
        }

        private void OnIsUseAllTextCheckBoUnChecked(object sender, RoutedEventArgs e)
        {
            _isUseAllText = false;
        }

        private void OnUseChatHistoryChecked(object sender, RoutedEventArgs e)
        {
            _isUseChat = true;
        }

        private void OnUseChatHistoryUnchecked(object sender, RoutedEventArgs e)
        {
            _isUseChat = false;
        }
    }
}

/*
 * Holds the main window's state and event handlers. The constructor fills the agent and vendor
 * lists and sends the skills' requests for user input to an input box. App then calls
 * InitializeWebViewAsync, which registers the answer view, and Start, which stores the workers,
 * initializes the pipeline and enables the window. Submit clears the worker context, runs the
 * agent and reports any failure in a message box. The screen handlers pass the stored workers to
 * modal forms, and the chat HTML goes to every registered answer view, including the views of
 * MultiView windows.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Microsoft.VisualBasic;
using Microsoft.Web.WebView2.Core;
using ValteTor.App.Properties;
using ValteTor.Core;
using ValteTor.Core.License;
using ValteTor.Core.Worker;
using ValteTor.Memory;
using ValteTor.Skill;

namespace ValteTor.App
{
    /// <summary>
    /// The main window: the chat with an agent (GenerateWithAgentAsync in MainWindow.xaml.cs) and the
    /// menu that opens every other screen. App hands it the workers once the licence is valid.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Answer views are added as they are created. The main view is added only at the end of
        /// InitializeWebViewAsync.
        /// </summary>
        private readonly ChatComponents _chatComponents = new();
        private readonly Pipeline _pipeline = new();
        /// <summary>
        /// Lives as long as the window, so documents listed in earlier openings of the memory
        /// screen keep whatever the form changed on them.
        /// </summary>
        private readonly ObservableCollection<MemoryFileDocument> _memoryDocuments = [];
        /// <summary>
        /// These four fields stay null or default until App calls Start.
        /// </summary>
        private InstructionWorker _instructionWorker;
        private PlanNavigator _planNavigator;
        private PacePilot _pacePilot;
        private LicenseStatus _licenseStatus;
        private AgentPromptTypeKind _agentPromptType;
        /// <summary>
        /// Used by GenerateStream to pick the service settings and by Submit to name the vendor in
        /// its error message.
        /// </summary>
        private AIServiceVendorKind _selectedVendor;
        private bool _isAudioDetecting;

        public MainWindow()
        {
            InitializeComponent();
            SubmitButton.Content = StringResources.Submit;
            AgentPromptTypeComboBox.ItemsSource = Enum.GetValues<AgentPromptTypeKind>();
            AgentPromptTypeComboBox.SelectedItem = _agentPromptType;
            VendorComboBox.ItemsSource = Enum.GetValues<AIServiceVendorKind>();
            // Starts on the vendor saved in the settings. OnVendorChanged only updates
            // _selectedVendor.
            VendorComboBox.SelectedItem = Setting.Instance.AIService.Vendor;

            // Each skill waits on a completion source. The handler completes it at once with the
            // text of the input box, which AskUser shows on the UI thread.
            UserSkill.InputRequested += (_, e) => e.CompletionSource.TrySetResult(AskUser(e.Request));
            UserSupportSkill.InputRequested += (_, e) => e.CompletionSource.TrySetResult(AskUser(e.Request));
            ResearchUserSupportSkill.InputRequested += (_, e) => e.CompletionSource.TrySetResult(AskUser(e.Request));
        }

        internal async Task InitializeWebViewAsync()
        {
            // The web view's user data goes into the output folder. With no browser folder given,
            // the installed WebView2 runtime is used.
            var environment = await CoreWebView2Environment.CreateAsync(null, FolderFileProvider.Instance.OutputFolderPath, new CoreWebView2EnvironmentOptions());
            await AnswerWebView.EnsureCoreWebView2Async(environment);
            // Order matters here. The core must exist before the handler sets it up, and the view
            // is handed to AppContainer and ChatComponents only once it is ready.
            await new WebViewHandler().InitializeWebViewAsync(AnswerWebView, false);
            AppContainer.WebView = AnswerWebView;
            _chatComponents.WebViews.Add(AnswerWebView);
        }

        internal void Start(InstructionWorker instructionWorker, PlanNavigator planNavigator, PacePilot pacePilot, LicenseStatus licenseStatus)
        {
            _instructionWorker = instructionWorker;
            _planNavigator = planNavigator;
            _pacePilot = pacePilot;
            _licenseStatus = licenseStatus;
            // The pipeline is initialized once, before the window is enabled and a prompt can
            // reach it.
            _pipeline.Initialize();
            IsEnabled = true;
        }

        internal async Task Submit(string prompt)
        {
            // A blank prompt returns before the button is disabled or the context is reset.
            if (string.IsNullOrWhiteSpace(prompt))
            {
                return;
            }

            SubmitButton.IsEnabled = false;
            // Other screens leave variables in the static worker context. Replacing the context
            // keeps them out of this prompt.
            ResetWorkerContext();
            try
            {
                // Any exception from the run is caught below, so the button is enabled again
                // either way.
                await GenerateWithAgentAsync(prompt);
            }
            catch (Exception ex)
            {
                var message = StringResources.GeneralException_Message + " " + _selectedVendor + ": " + ex.Message;
                MessageBox.Show(this, message, StringResources.GeneralException_Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            SubmitButton.IsEnabled = true;
        }

        private async Task GenerateStream(string prompt)
        {
            // The prompt is shown before the request is sent, so it stays visible while the answer
            // streams in.
            _chatComponents.AddPrompt(prompt);

            var serviceSetting = ServiceSettingProvider.ProvideServiceSetting(_selectedVendor,
                Setting.Instance.AIService.IsUsePreviewModel, Setting.Instance.AIService.IsUseLightweightModel);
            var request = new GenerationRequest(_pipeline, serviceSetting, ChatHistoryProvider.Provide(), prompt);
            var answer = new StringBuilder();
            // Each piece redraws the whole conversation with the partial answer. For example, the
            // pieces "He" and "llo" show "He" and then "Hello". Only the finished text is added to
            // the stored HTML.
            await foreach (var piece in _instructionWorker.GenerateStreamingAsync(request))
            {
                answer.Append(piece);
                _chatComponents.Show(answer.ToString());
            }
            _chatComponents.AddAnswer(answer.ToString());
        }

        /// <summary>
        /// Drops the variables (input, context, instruction) another screen left in the worker context.
        /// </summary>
        private static void ResetWorkerContext() => AIWorkEnv.WorkerContext = new WorkerContext(new VariableDictionary());

        /// <summary>
        /// Dispatcher.Invoke lets skills running off the UI thread show the modal box, and it
        /// blocks until the user answers. InputBox returns an empty string on cancel.
        /// </summary>
        private string AskUser(string request)
            => Dispatcher.Invoke(() => Interaction.InputBox(request, Title));

        private async void OnSubmitRequested(object sender, RoutedEventArgs e)
        {
            var prompt = PromptTextBox.Text;
            PromptTextBox.Text = string.Empty;
            await Submit(prompt);
        }

        private void OnPromptTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter submits only while the submit button is enabled, so the keys do nothing
            // during a run. Other keys, including plain Enter, go to the text box.
            if (SubmitButton.IsEnabled && e.Key == Key.Enter && Keyboard.Modifiers == ModifierKeys.Control)
            {
                OnSubmitRequested(sender, e);
                e.Handled = true;
            }
        }

        private void OnAgentPromptTypeChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            _agentPromptType = (AgentPromptTypeKind)AgentPromptTypeComboBox.SelectedItem;
        }

        private void OnVendorChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            _selectedVendor = (AIServiceVendorKind)VendorComboBox.SelectedItem;
        }

        #region Screens
        private void OnResearchRequested(object sender, RoutedEventArgs e)
            => new GPTResearcherForm(_instructionWorker) { Owner = this }.ShowDialog();

        private void OnTranslationRequested(object sender, RoutedEventArgs e)
        {
            new TranslationForm(_instructionWorker) { Owner = this }.ShowDialog();
            // Clears the variables the translation screen left in the context as soon as that
            // screen closes.
            ResetWorkerContext();
        }

        private void OnTextHandlingRequested(object sender, RoutedEventArgs e)
        {
            // Passes the text of the last message, or an empty string when the history has none.
            var content = ChatHistoryProvider.Provide().LastContent?.Content ?? string.Empty;
            new TextHandlingForm(content, _instructionWorker) { Owner = this }.ShowDialog();
        }

        private void OnPlanNavigatorRequested(object sender, RoutedEventArgs e)
            => new PlanNavigatorForm(_planNavigator, _instructionWorker) { Owner = this }.ShowDialog();

        private void OnStepwiseAgentRequested(object sender, RoutedEventArgs e)
            => new StepwiseAgentForm(_pacePilot) { Owner = this }.ShowDialog();

        /// <summary>
        /// The documents are the files of the memory's document folder (AIWorkEnv.DocumentFolderPath), kept with
        /// their tags for the next opening; when the screen closes they are stored into the memory MemorySkill searches.
        /// </summary>
        private async void OnMemoryDocumentRequested(object sender, RoutedEventArgs e)
        {
            var folderPath = FolderFileProvider.Instance.DocumentsFolderPath;
            // Adds only the files whose names are not already listed, so reopening the screen does
            // not duplicate documents.
            foreach (var path in Directory.GetFiles(folderPath).Where(path => _memoryDocuments.All(document => document.FileName != Path.GetFileName(path))))
            {
                // For example, notes.txt becomes a document built from "notes", null and
                // ["notes.txt"], with FileName set to "notes.txt".
                _memoryDocuments.Add(new MemoryFileDocument(Path.GetFileNameWithoutExtension(path), null, [Path.GetFileName(path)]) { FileName = Path.GetFileName(path) });
            }
            new MemoryDocumentForm(folderPath, _memoryDocuments) { Owner = this }.ShowDialog();
            // Runs after the modal form closes, with whatever the form left in the collection.
            // MemoryWorker is assigned by NativeFunctionLoader when it loads MemorySkill.
            await _instructionWorker.MemoryWorker!.StoreDocumentsAsync(_memoryDocuments);
        }

        /// <summary>
        /// Starts a new conversation, first saving the current one to the chosen file when asked.
        /// </summary>
        private void OnNewDialogRequested(object sender, RoutedEventArgs e)
        {
            var form = new NewDialogForm { Owner = this };
            form.ShowDialog();
            // A null path means the form closed without a file being chosen. Nothing is saved or
            // cleared then.
            if (form.DialogFilePath is null)
            {
                return;
            }

            var chatHistory = ChatHistoryProvider.Provide();
            if (form.IsPreDialogSave)
            {
                // Each message becomes its role label in brackets followed by its content. Content
                // that contains line breaks spans several lines of the file.
                File.WriteAllLines(form.DialogFilePath, chatHistory.Messages.Select(message => $"[{message.Role.Label}] {message.Content}"));
            }
            // Both the stored history and the shown HTML are cleared, so the next prompt starts a
            // fresh conversation.
            chatHistory.Clear();
            _chatComponents.Clear();
        }

        private void OnMultiViewRequested(object sender, RoutedEventArgs e)
        {
            var window = new MultiViewWindow(this) { Owner = this };
            // The view is registered before it is ready. Navigate skips it until its core exists,
            // and when initialization completes the conversation is redrawn into it.
            _chatComponents.WebViews.Add(window.AnswerWebView);
            window.AnswerWebView.CoreWebView2InitializationCompleted += (_, _) => _chatComponents.Show(string.Empty);
            // Removing the view on close stops further navigation to a closed window.
            window.Closed += (_, _) => _chatComponents.WebViews.Remove(window.AnswerWebView);
            window.Show();
        }

        private void OnMarkDownRequested(object sender, RoutedEventArgs e)
            => new MarkDownForm { Owner = this }.ShowDialog();

        private void OnTaskManagingRequested(object sender, RoutedEventArgs e)
            => new TaskManagingForm(_instructionWorker) { Owner = this }.ShowDialog();

        /// <summary>
        /// Opens with the status read at startup, not with a fresh read of license.json.
        /// </summary>
        private void OnLicenseRequested(object sender, RoutedEventArgs e)
            => new LicenseForm(_licenseStatus) { Owner = this }.ShowDialog();
        #endregion
    }
}

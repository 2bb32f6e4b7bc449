/*
 * Loads a PDF or text file into an editable list of pages and lets the user trim and edit them. It
 * then sends a chosen page range to an instruction worker for translation, with an optional second
 * pass that improves the result. Opening a file fills _openFilePages, resets the index to zero,
 * writes a plain-text copy of the pages into the output folder and proposes output file names. The
 * navigation and edit handlers act on _openFilePages at _currentPageIndex. Translated pages are
 * written through WorkOutputHandler into the output folder; if a post prompt is given, that file
 * is read back page by page and improved into a second file.
 */
using ValteTor.App.Properties;
using ValteTor.Core;
using ValteTor.Core.Util;
using ValteTor.Core.Worker;
using ValteTor.Service;
using Microsoft.Win32;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TextReader = ValteTor.Service.TextReader;

namespace ValteTor.App;

public partial class TranslationForm : Window
{
    /// <summary>
    /// Worker that serves both the translation requests and the improvement requests.
    /// </summary>
    private readonly InstructionWorker _instructionWorker;
    /// <summary>
    /// Pages of the opened file, null until a file has been read; removal, edits, trimming and
    /// translation all change or read this list.
    /// </summary>
    private List<DocumentPage>? _openFilePages;
    /// <summary>
    /// Output folder read once at construction; every file name typed by the user is joined onto
    /// it, and it is copied to the clipboard after translation.
    /// </summary>
    private readonly string _rootFolderPath;
    /// <summary>
    /// Zero-based position in _openFilePages of the shown page; the navigation and remove handlers
    /// keep it within 0 to Count-1.
    /// </summary>
    private int _currentPageIndex;

    public TranslationForm(InstructionWorker instructionWorker)
    {
        _instructionWorker = instructionWorker;
        InitializeComponent();

        _rootFolderPath = ValteTor.Core.FolderFileProvider.Instance.OutputFolderPath;
        Synch();
        Localize();
    }

    private void Localize()
    {
        Title = StringResources.TranslationForm_Title;
        FileHandlingRangeTextBlock.Text = StringResources.TranslationForm_FileHandlingRange;
        OutputFileTextBlock.Text = StringResources.TranslationForm_OutputFile;
        ImprovedOutputFileTextBlock.Text = StringResources.TranslationForm_ImprovedOutputFile;
        PreButton.Content = StringResources.TranslationForm_Pre;
        NextButton.Content = StringResources.TranslationForm_Next;
        RemovePageButton.Content = StringResources.TranslationForm_RemovePage;
        RemoveTopLineButton.Content = StringResources.TranslationForm_RemoveTopLine;
        RemoveLastLineButton.Content = StringResources.TranslationForm_RemoveLastLine;
        UpdateContentButton.Content = StringResources.TranslationForm_UpdateContent;
        OpenFileButton.Content = StringResources.OpenFile;
        TranslateButton.Content = StringResources.Translate;
        ImproveGuideGroupBox.Header = StringResources.TranslationForm_ImproveGuide;
        PageGroupBox.Header = StringResources.TranslationForm_Page;
        // The close text is wrapped in an AccessText so that an underscore in the resource string
        // marks an access key.
        var accessText = new AccessText
        {
            Text = StringResources.CloseButton
        };
        CloseButton.Content = accessText;
    }

    private void Synch()
    {
    }

    private void OnMovePreRequested(object sender, RoutedEventArgs e)
    {
        if (_currentPageIndex > 0)
        {
            _currentPageIndex--;
            OnPageMoved();
        }
    }

    private void OnMoveNextRequested(object sender, RoutedEventArgs e)
    {
        // With no file open, the lifted comparison against a null count is false, so nothing
        // moves.
        if (_currentPageIndex < _openFilePages?.Count - 1)
        {
            _currentPageIndex++;
            OnPageMoved();
        }
    }

    private void OnRemovePageRequested(object sender, RoutedEventArgs e)
    {
        if (_openFilePages is not null)
        {
            // Removes the shown page; the index is kept, so the following page slides into view.
            _openFilePages.RemoveAt(_currentPageIndex);
            if (_openFilePages.Count == 0)
            {
                PageGroupBox.Header = StringResources.TranslationForm_NoPage;
                ContentTextBox.Text = string.Empty;
                // With no pages left the header and text are cleared and the buttons are synced to
                // the disabled state before returning, so OnPageMoved is not called on an empty
                // list.
                SyncButtons(false);

                return;
            }
            else if (_openFilePages.Count == _currentPageIndex)
            {
                // If the removed page was the last one, step back: with 3 pages and index 2,
                // removal leaves Count 2, so the index becomes 1.
                _currentPageIndex--;
            }

            OnPageMoved();
        }
    }

    private void SyncButtons(bool isEnabled)
    {
        FormUtils.SyncButtons(isEnabled, PreButton, NextButton, RemovePageButton, RemoveTopLineButton, RemoveLastLineButton,
            UpdateContentButton, TranslateButton, CloseButton);
    }

    private void OnPageMoved()
    {
        // The header shows the page's own Number from the source beside its list index; the two
        // differ once pages have been removed.
        PageGroupBox.Header =
            $"{StringResources.TranslationForm_SourcePage}: {_openFilePages?[_currentPageIndex].Number} {StringResources.TranslationForm_Range}: {_currentPageIndex}";
        ContentTextBox.Text = _openFilePages?[_currentPageIndex].Content;
    }

    private async void OnTranslateRequested(object sender, RoutedEventArgs e)
    {
        if (_openFilePages is null || _openFilePages.Count == 0)
        {
            return;
        }

        // An empty range means every page, text in the form "a-b" gives an inclusive range, and a
        // single number selects one page. For example, with 10 pages, "2-5" translates indices 2
        // to 5.
        string range = FileHandlingRangeTextBox.Text;
        int begin = 0;
        int end = _openFilePages.Count - 1;
        if (!string.IsNullOrEmpty(range))
        {
            char dash = '-';
            var split = range.Split(dash);
            if (split.Length == 2)
            {
                bool isBeginValid = int.TryParse(split[0], out begin);
                bool isEndValid = int.TryParse(split[1], out end);
                // Both parts must parse, begin must be non-negative and end must be below the page
                // count; otherwise a warning is shown and nothing is translated.
                bool isValidRange = begin >= 0 && end < _openFilePages.Count;
                if (!isBeginValid || !isEndValid || !isValidRange)
                {
                    string rangeProblem = StringResources.TranslationForm_RangeProblem;
                    MessageBox.Show(this, rangeProblem, "Invalid Range", MessageBoxButton.OK,
                        MessageBoxImage.Warning);

                    return;
                }
            }
            else
            {
                // A single number is clamped into the page range, so "12" with 10 pages becomes 9;
                // text that does not parse keeps the full range.
                if (int.TryParse(range, out int val))
                {
                    if (val < 0)
                    {
                        val = 0;
                    }
                    else if (val > end)
                    {
                        val = end;
                    }

                    begin = val;
                    end = val;
                }
            }
        }

        string outputFile = OutputFileTextBox.Text;
        if (string.IsNullOrEmpty(outputFile))
        {
            string translateFileNameProblem = StringResources.TranslationForm_TranslateFileNameProblem;
            MessageBox.Show(this, translateFileNameProblem, "Invalid Output", MessageBoxButton.OK, MessageBoxImage.Warning);

            return;
        }

        TranslationStateTextBlock.Text = StringResources.TranslationForm_Translating;
        TranslationStateTextBlock.Visibility = Visibility.Visible;
        string translateBeginGuide = StringResources.TranslationForm_TranslateBeginGuide;
        MessageBox.Show(this, translateBeginGuide, "Translate Start", MessageBoxButton.OK);
        // A failed translation hides the state text and leaves the window open; improvement runs
        // only after success and only when the post prompt has non-whitespace text.
        if (!await Translate(begin, end, outputFile))
        {
            TranslationStateTextBlock.Visibility = Visibility.Hidden;
            return;
        }

        string improvedFile = ImprovedOutputFileTextBox.Text;
        string postPrompt = PostTextBox.Text;
        if (!string.IsNullOrWhiteSpace(postPrompt))
        {
            await ImproveTranslation(outputFile, improvedFile, postPrompt);
        }

        TranslationStateTextBlock.Text = StringResources.TranslationForm_Translated;
        string translateEndGuide = StringResources.TranslationForm_TranslateEndGuide;
        // The output folder path is put on the clipboard before the final message, and the window
        // closes once that message is dismissed.
        Clipboard.SetText(_rootFolderPath);
        MessageBox.Show(this, translateEndGuide + outputFile, "Translate End", MessageBoxButton.OK);

        Close();
    }

    /// <summary>
    /// Context carries across pages: each page's content and the previous context go through
    /// LongTextHandler.TidyUp, which returns the text to send and the context for the next page.
    /// Pages whose text comes back empty are skipped. Each translation is written under the page's
    /// Number, and the first exception stops the loop and makes the method return false.
    /// </summary>
    private async Task<bool> Translate(int begin, int end, string translateFile)
    {
        if (string.IsNullOrWhiteSpace(translateFile) || _openFilePages is null)
        {
            return false;
        }

        // The output name is relative to the output folder, so "Translated-report.txt" ends up
        // beside the plain-text copy made when the file was opened.
        string outputFilePath = Path.Join(_rootFolderPath, translateFile);
        string context = string.Empty;
        var builder = new WorkOutputHandler(outputFilePath);
        TranslationStateTextBlock.Visibility = Visibility.Visible;

        bool isTranslated = true;
        for (int number = begin; number <= end; number++)
        {
            var page = _openFilePages[number];
            string promptContent = page.Content;
            (promptContent, context) = LongTextHandler.TidyUp(promptContent, context);
            if (string.IsNullOrEmpty(promptContent))
            {
                continue;
            }

            try
            {
                string translateContent = await TranslateAsync(promptContent);
                builder?.Build(translateContent, page.Number.ToString());
            }
            catch (Exception ex)
            {
                string message = StringResources.GeneralException_Message + " Problem: " + ex.Message;
                MessageBox.Show(this, message, "Translation Problem", MessageBoxButton.OK);

                isTranslated = false;
                break;
            }
        }

        // EndBuild runs even after a break, so pages translated before a failure are still
        // finished off in the output file.
        builder?.EndBuild();
        return isTranslated;
    }

    /// <summary>
    /// Reads the translated file back from the output folder as pages and sends each one to the
    /// improvement request. The results are written into improveFile. An error shows a message and
    /// stops the loop, but nothing is returned, so the caller still reports the end of translation.
    /// </summary>
    private async Task ImproveTranslation(string translatedFile, string improveFile, string prompt)
    {
        TranslationStateTextBlock.Text = StringResources.TranslationForm_TranslatedPostState;

        using var textReader = new TextReader();
        string inputFilePath = Path.Join(_rootFolderPath, translatedFile);
        var translationPages = textReader.Read(inputFilePath);
        string outputFilePath = Path.Join(_rootFolderPath, improveFile);
        WorkOutputHandler builder = new(outputFilePath);
        // The prompt goes into the shared worker context variables under "instruction" rather than
        // into each request, and it is set before the loop so it is in place before any page is
        // sent.
        AIWorkEnv.WorkerContext.Variables.Set("instruction", prompt);

        foreach (var page in translationPages)
        {
            string promptContent = page.Content;
            try
            {
                string translateContent = await ImproveTranslationAsync(promptContent);
                builder?.Build(translateContent, page.Number.ToString());
            }
            catch (Exception ex)
            {
                string message = StringResources.GeneralException_Message + " Problem: " + ex.Message;
                MessageBox.Show(this, message, "Translation Problem", MessageBoxButton.OK);

                break;
            }
        }

        builder?.EndBuild();
    }

    /// <summary>
    /// Each call builds a fresh Pipeline and an empty ChatHistory, so pages share no history apart
    /// from the context that TidyUp folds into the prompt. The result is the content of the
    /// response's last message.
    /// </summary>
    private async Task<string> TranslateAsync(string prompt)
    {
        var setting = ProvideServiceSetting();
        var request = new GenerationRequest(new Pipeline(), setting, new ChatHistory(), prompt);
        var response = await _instructionWorker.TranslateAsync(request);

        return response.LastContent.Content;
    }

    private async Task<string> ImproveTranslationAsync(string content)
    {
        var setting = ProvideServiceSetting();
        var request = new SegmentSentenceRequest(new Pipeline(), setting, new ChatHistory(), content);
        var response = await _instructionWorker.ImproveTranslation(request);

        return response.LastContent.Content;
    }

    /// <summary>
    /// Vendor, preview and lightweight flags are read from the Setting singleton on every call, so
    /// a request always uses the settings current at that moment.
    /// </summary>
    private static LlmServiceSetting ProvideServiceSetting()
    {
        AIServiceVendorKind kind = Setting.Instance.AIService.Vendor;
        bool isUsePreview = Setting.Instance.AIService.IsUsePreviewModel;
        bool isUseLightweight = Setting.Instance.AIService.IsUseLightweightModel;

        return ServiceSettingProvider.ProvideServiceSetting(kind, isUsePreview, isUseLightweight);
    }

    private void OnCloseRequested(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void OnOpenFileRequested(object sender, RoutedEventArgs e)
    {
        string initFolderPath = _rootFolderPath;
        var openFileDialog = new OpenFileDialog
        {
            FilterIndex = 1,
            Filter = "PDF files (*.pdf)|*.pdf|Text files (*.txt)|*.txt",
            InitialDirectory = initFolderPath,
            RestoreDirectory = true
        };

        bool? isSelected = openFileDialog.ShowDialog();
        if (isSelected == true)
        {
            // Buttons are disabled while the file is read and are enabled again only after the
            // pages and output names are ready.
            SyncButtons(false);
            OpenFileNameTextBlock.Text = openFileDialog.SafeFileName;

            string filePath = openFileDialog.FileName;
            string fileExtension = Path.GetExtension(filePath).ToLower();
            if (fileExtension == ".pdf")
            {
                using var pdfReader = new PdfReader();
                _openFilePages = pdfReader.Read(filePath);
            }
            else if (fileExtension == ".txt")
            {
                using var textReader = new TextReader();
                _openFilePages = textReader.Read(filePath);
            }

            if (_openFilePages is null)
            {
                return;
            }

            _currentPageIndex = 0;
            OnPageMoved();

            string openFileName = Path.GetFileNameWithoutExtension(filePath);
            string fileName = openFileName + ".txt";
            // Writes a plain-text copy of the opened pages into the output folder as the file's
            // name with a .txt extension. Each entry is the page number on its own line followed
            // by the content, and an empty label is passed to Build.
            var builder = new WorkOutputHandler(Path.Join(_rootFolderPath, fileName));
            foreach (var page in _openFilePages)
            {
                string content = page.Number.ToString() + Environment.NewLine + page.Content;
                builder.Build(content, string.Empty);
            }

            builder.EndBuild();
            // Proposed names follow the source name: opening "report.pdf" gives
            // "Translated-report.txt" and "Improved-report.txt".
            OutputFileTextBox.Text = "Translated-" + openFileName + ".txt";
            ImprovedOutputFileTextBox.Text = "Improved-" + openFileName + ".txt";

            SyncButtons(true);
        }
    }

    private void OnUpdateContentButton(object sender, RoutedEventArgs e)
    {
        if (_openFilePages is not null)
        {
            // Only the shown page is changed; edits in the text box are lost if the user moves to
            // another page before pressing this.
            _openFilePages[_currentPageIndex].Content = ContentTextBox.Text;
        }
    }

    private void OnRemoveTopLineRequested(object sender, RoutedEventArgs e)
    {
        // Removes the first line from every page, not only the shown one. Lines are split on
        // Environment.NewLine, so a page without that separator counts as one line and becomes
        // empty.
        foreach (var page in _openFilePages!)
        {
            var lines = page.Content.Split([Environment.NewLine], StringSplitOptions.None);
            string result = string.Join(Environment.NewLine, lines.Skip(1));
            page.Content = result;
        }

        ContentTextBox.Text = _openFilePages![_currentPageIndex].Content;
    }

    /// <summary>
    /// Removes the last line from every page; a page holding a single line becomes empty.
    /// </summary>
    private void OnRemoveLastLineRequested(object sender, RoutedEventArgs e)
    {
        foreach (var page in _openFilePages!)
        {
            var lines = page.Content.Split([Environment.NewLine], StringSplitOptions.None);
            string result = string.Join(Environment.NewLine, lines.Take(lines.Length - 1));
            page.Content = result;
        }

        ContentTextBox.Text = _openFilePages![_currentPageIndex].Content;
    }
}

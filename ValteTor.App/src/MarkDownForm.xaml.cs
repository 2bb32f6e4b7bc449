/*
 * Provides a WPF editor window with a rich text box, toolbar buttons that apply formatting or
 * insert Markdown markers into the current selection, and a live HTML preview. Bold and italic
 * become font properties on the selected text, while heading, list and link buttons replace the
 * selection with Markdown-marked plain text. When Enter is pressed, the document's blocks are
 * walked and flattened into one Markdown string with a newline per paragraph. That string is
 * passed through a chain of regex rewrites in MarkdownToHtmlConverter, and the resulting HTML
 * fragment is shown in the preview area.
 */
namespace ValteTor.App
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    /// <summary>
    /// Interaction logic for MarkDownForm.xaml
    /// </summary>
    public partial class MarkDownForm : Window
    {
        public MarkDownForm()
        {
            // Must run before the rest of the constructor, because the named controls used below
            // are only created by InitializeComponent.
            InitializeComponent();

            // 헤딩 레벨 콤보박스 초기화
            HeadingLevelComboBox.ItemsSource = new List<string> { "H1", "H2", "H3", "H4", "H5", "H6" };

            // 리스트 유형 콤보박스 초기화
            ListTypeComboBox.ItemsSource = new List<string> { "Ordered", "Unordered" };

            // 키 다운 이벤트 핸들러 등록
            MarkdownInput.PreviewKeyDown += MarkdownInput_KeyDown;

            // 버튼 클릭 이벤트 핸들러 등록
            BoldButton.Click += BoldButton_Click;
            ItalicButton.Click += ItalicButton_Click;
            HeadingButton.Click += HeadingButton_Click;
            ListButton.Click += ListButton_Click;
            LinkButton.Click += LinkButton_Click;
            CodeButton.Click += CodeButton_Click;
            ImageButton.Click += ImageButton_Click;

            MarkdownInput.Document.LineHeight = 1.0;
        }


        /// <summary>
        /// Hooked to PreviewKeyDown, so it runs before the Enter key is handled by the text box;
        /// the preview is built from the document as it stands before the new paragraph break is
        /// inserted.
        /// </summary>
        private void MarkdownInput_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                UpdatePreview();
            }
        }

        /// <summary>
        /// 굵은 텍스트 만들기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BoldButton_Click(object sender, RoutedEventArgs e)
        {
            // The Bold instance only tells ApplyInlineStyle which font property to set; it is
            // never inserted into the document.
            ApplyInlineStyle(new Bold());
        }

        /// <summary>
        /// 이탤릭 텍스트 만들기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItalicButton_Click(object sender, RoutedEventArgs e)
        {
            ApplyInlineStyle(new Italic());
        }

        /// <summary>
        /// 헤딩 만들기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HeadingButton_Click(object sender, RoutedEventArgs e)
        {
            // Combo items are H1 to H6 in order, so the index maps straight to a level: "H3" at
            // index 2 gives 3. With nothing selected, SelectedIndex is -1, which gives level 0.
            int headingLevel = HeadingLevelComboBox.SelectedIndex + 1;
            ApplyHeadingStyle(headingLevel);
        }


        /// <summary>
        /// 리스트 만들기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListButton_Click(object sender, RoutedEventArgs e)
        {
            // Expects a list type to be selected; "Ordered" maps to Decimal markers and any other
            // item to Disc. The List object is only a carrier for that choice and is not added to
            // the document.
            List listType = ListTypeComboBox.SelectedItem.ToString() == "Ordered" ? new List { MarkerStyle = TextMarkerStyle.Decimal } : new List { MarkerStyle = TextMarkerStyle.Disc };
            ApplyListStyle(listType);
        }

        /// <summary>
        /// 링크 만들기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkButton_Click(object sender, RoutedEventArgs e)
        {
            // Fixed placeholder text and URL; the user edits them in place after insertion.
            string linkText = "링크 텍스트";
            string linkUrl = "https://www.example.com";

            // 텍스트박스의 선택 부분을 링크로 변경
            var selectionText = new TextRange(MarkdownInput.Selection.Start, MarkdownInput.Selection.End);
            // Setting Text replaces the whole selection as plain text, so any formatting on the
            // selected runs is lost.
            selectionText.Text = $"[{linkText}]({linkUrl})";
        }

        /// <summary>
        /// 인라인 코드 만들기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CodeButton_Click(object sender, RoutedEventArgs e)
        {
            string linkText = "링크 텍스트";
            string linkUrl = "https://www.example.com";

            // 텍스트박스의 선택 부분을 링크로 변경
            var selectionText = new TextRange(MarkdownInput.Selection.Start, MarkdownInput.Selection.End);
            selectionText.Text = $"[{linkText}]({linkUrl})";
        }


        /// <summary>
        /// 이미지 만들기
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            string linkText = "링크 텍스트";
            string linkUrl = "https://www.example.com";

            // 텍스트박스의 선택 부분을 링크로 변경
            var selectionText = new TextRange(MarkdownInput.Selection.Start, MarkdownInput.Selection.End);
            selectionText.Text = $"[{linkText}]({linkUrl})";
        }

        /// <summary>
        /// Formats the selected text through font properties rather than by wrapping it in a Bold
        /// or Italic element. GetMarkdownTextFromBlock reads these properties back from each Run to
        /// emit ** or * markers. Other Inline types passed in change nothing.
        /// </summary>
        private void ApplyInlineStyle(Inline element)
        {
            var textRange = new TextRange(MarkdownInput.Selection.Start, MarkdownInput.Selection.End);


            if (element is Bold)
            {
                textRange.ApplyPropertyValue(TextElement.FontWeightProperty, FontWeights.Bold);
            }
            else if (element is Italic)
            {
                textRange.ApplyPropertyValue(TextElement.FontStyleProperty, FontStyles.Italic);
            }
        }

        /// <summary>
        /// Prefixes the selection with one '#' per level and a space, for example level 2 on
        /// "Title" gives "## Title", which the converter's heading rules turn into an h2. Level 0
        /// leaves only a leading space, so no heading rule matches.
        /// </summary>
        private void ApplyHeadingStyle(int headingLevel)
        {
            var textRange = new TextRange(MarkdownInput.Selection.Start, MarkdownInput.Selection.End);
            textRange.Text = $"{new string('#', headingLevel)} {textRange.Text}";
        }

        private void ApplyListStyle(List listType)
        {
            var textRange = new TextRange(MarkdownInput.Selection.Start, MarkdownInput.Selection.End);
            // Each list click yields a single "1. " or "- " line. Consecutive "1. " lines are
            // merged by the converter into one ol, which the browser numbers 1, 2, 3 itself.
            textRange.Text = listType.MarkerStyle == TextMarkerStyle.Decimal ? $"1. {textRange.Text}" : $"- {textRange.Text}";
        }

        /// <summary>
        /// Called only from the Enter key handler, so the preview is refreshed on that key alone.
        /// </summary>
        private void UpdatePreview()
        {
            // 마크다운 텍스트를 HTML로 변환하여 미리보기 창에 표시
            string htmlPreview = MarkdownToHtmlConverter.Convert(GetMarkdownTextFromRichTextBox(MarkdownInput));
            PreviewArea.NavigateToString(htmlPreview);
        }

        /// <summary>
        /// Concatenates the Markdown of each top-level block in document order; an empty document
        /// gives an empty string.
        /// </summary>
        private string GetMarkdownTextFromRichTextBox(RichTextBox richTextBox)
        {
            string markdownText = "";

            // RichTextBox의 모든 블록을 반복하여 마크다운 텍스트 생성
            foreach (Block block in richTextBox.Document.Blocks)
            {
                markdownText += GetMarkdownTextFromBlock(block);
            }

            return markdownText;
        }


        /// <summary>
        /// Recursively flattens one block to Markdown. Paragraphs emit their inline text followed
        /// by a newline; List and Section recurse into their children. Any other block type
        /// contributes an empty string.
        /// </summary>
        private string GetMarkdownTextFromBlock(Block block)
        {
            string blockMarkdown = "";

            if (block is Paragraph paragraph)
            {
                foreach (Inline inline in paragraph.Inlines)
                {
                    // A Run carrying both italic style and bold weight is wrapped as "***text***":
                    // the italic markers are added first and the bold markers go around them.
                    if (inline is Run run)
                    {
                        // 툴바의 굵게/기울임은 런의 글꼴 속성으로 적용되므로 마크다운 표시로 옮김
                        string runText = run.FontStyle == FontStyles.Italic ? "*" + run.Text + "*" : run.Text;
                        blockMarkdown += run.FontWeight == FontWeights.Bold ? "**" + runText + "**" : runText;
                    }
                    else if (inline is Bold bold)
                    {
                        // Bold and Italic are spans rather than runs, so they are matched
                        // separately here; only their plain text is kept, and any formatting
                        // nested inside them is dropped.
                        blockMarkdown += "**" + new TextRange(bold.ContentStart, bold.ContentEnd).Text + "**";
                    }
                    else if (inline is Italic italic)
                    {
                        blockMarkdown += "*" + new TextRange(italic.ContentStart, italic.ContentEnd).Text + "*";
                    }
                }

                // 문단마다 한 줄: 줄 단위 규칙(헤딩, 목록, 인용문)이 각 줄에 적용되도록
                blockMarkdown += "\n";
            }
            else if (block is List list)
            {
                foreach (ListItem listItem in list.ListItems)
                {
                    // Only the first block of each list item is converted; later blocks in the
                    // same item, including nested lists, are skipped. List markers are not
                    // written, since the items become plain paragraph lines.
                    blockMarkdown += GetMarkdownTextFromBlock(listItem.Blocks.FirstBlock);
                }
            }
            else if (block is Section section)
            {
                foreach (Block childBlock in section.Blocks)
                {
                    blockMarkdown += GetMarkdownTextFromBlock(childBlock);
                }
            }

            return blockMarkdown;
        }


    }

    /// <summary>
    /// Converts Markdown text to an HTML fragment by applying regex replacements one after another,
    /// each pass working on the output of the previous one, so the order of the passes matters.
    /// </summary>
    public static class MarkdownToHtmlConverter
    {

        /// <summary>
        /// Heading patterns require a space right after the exact count of '#', so "## x" is left
        /// alone by the h1 rule. Bold (**) runs before italic (*): reversed, "**a**" would be read
        /// as two empty italic pairs around "a". Block code (```) runs before inline code so its
        /// triple backticks are not consumed as inline pairs. List lines each become a one-item
        /// list, and the merge pass then joins neighbours of the same kind, for example "- a\n- b"
        /// becomes "&lt;ul&gt;&lt;li&gt;a&lt;/li&gt;\n&lt;li&gt;b&lt;/li&gt;&lt;/ul&gt;". Ordered
        /// items are only recognised for lines starting with "1. ", "2. " or "3. ".
        /// </summary>
        public static string Convert(string markdownText)
        {
            // 헤딩1
            markdownText = Regex.Replace(markdownText, "^# (.*)$", "<h1>$1</h1>", RegexOptions.Multiline);

            // 헤딩2
            markdownText = Regex.Replace(markdownText, "^## (.*)$", "<h2>$1</h2>", RegexOptions.Multiline);

            // 헤딩3
            markdownText = Regex.Replace(markdownText, "^### (.*)$", "<h3>$1</h3>", RegexOptions.Multiline);

            // 헤딩4
            markdownText = Regex.Replace(markdownText, "^#### (.*)$", "<h4>$1</h4>", RegexOptions.Multiline);

            // 헤딩5
            markdownText = Regex.Replace(markdownText, "^##### (.*)$", "<h5>$1</h5>", RegexOptions.Multiline);

            // 헤딩6
            markdownText = Regex.Replace(markdownText, "^###### (.*)$", "<h6>$1</h6>", RegexOptions.Multiline);

            // 굵은 텍스트 (한 줄에만 적용되도록)
            markdownText = Regex.Replace(markdownText, @"\*\*(.*?)\*\*", "<strong>$1</strong>", RegexOptions.Multiline);

            // 볼드 텍스트 (한 줄에만 적용되도록)
            markdownText = Regex.Replace(markdownText, @"__(.*?)__", "<strong>$1</strong>", RegexOptions.Multiline);

            // 이탤릭 텍스트 (한 줄에만 적용되도록)
            markdownText = Regex.Replace(markdownText, @"\*(.*?)\*", "<em>$1</em>", RegexOptions.Multiline);

            // 이탤릭 텍스트 (한 줄에만 적용되도록)
            markdownText = Regex.Replace(markdownText, @"_(.*?)_", "<em>$1</em>", RegexOptions.Multiline);

            // 취소선 텍스트 (한 줄에만 적용되도록)
            markdownText = Regex.Replace(markdownText, @"~~(.*?)~~", "<del>$1</del>", RegexOptions.Multiline);

            // 링크
            markdownText = Regex.Replace(markdownText, @"\[(.*?)\]\((.*?)\)", "<a href=\"$2\">$1</a>", RegexOptions.Multiline);

            // 블록 코드
            markdownText = Regex.Replace(markdownText, "```(.*?)```", "<pre><code class=\"language-csharp\">$1</code></pre>", RegexOptions.Singleline);

            // 인라인 코드 스타일 (한 줄에만 적용되도록)
            markdownText = Regex.Replace(markdownText, @"`(.*?)`", "<code>$1</code>", RegexOptions.Multiline);


            // 순서 없는 목록
            markdownText = Regex.Replace(markdownText, "^- (.*)$", "<ul><li>$1</li></ul>", RegexOptions.Multiline);

            // 순서 없는 목록 2
            markdownText = Regex.Replace(markdownText, @"^\* (.*)$", "<ul><li>$1</li></ul>", RegexOptions.Multiline);

            // 순서 없는 목록 3
            markdownText = Regex.Replace(markdownText, @"^\+ (.*)$", "<ul><li>$1</li></ul>", RegexOptions.Multiline);

            // 순서있는 목록 1
            markdownText = Regex.Replace(markdownText, @"^1\. (.*)$", "<ol><li>$1</li></ol>", RegexOptions.Multiline);

            // 순서있는 목록 2
            markdownText = Regex.Replace(markdownText, @"^2\. (.*)$", "<ol><li>$1</li></ol>", RegexOptions.Multiline);

            // 순서있는 목록 3
            markdownText = Regex.Replace(markdownText, @"^3\. (.*)$", "<ol><li>$1</li></ol>", RegexOptions.Multiline);


            // 이어지는 같은 종류의 목록 항목을 하나의 리스트로 합침
            markdownText = Regex.Replace(markdownText, @"</(ul|ol)>\n<\1>", "\n");

            // 인용문
            markdownText = Regex.Replace(markdownText, @"^> (.*)$", "<blockquote>$1</blockquote>", RegexOptions.Multiline);


            // 수평선 (한 줄에만 적용되도록)
            markdownText = Regex.Replace(markdownText, @"^\-{3,}$", "<hr />", RegexOptions.Multiline);


            // 수평선 (한 줄에만 적용되도록)
            markdownText = Regex.Replace(markdownText, @"^\*{3,}$", "<hr />", RegexOptions.Multiline);


            // 수평선 (한 줄에만 적용되도록)
            markdownText = Regex.Replace(markdownText, @"^_{3,}$", "<hr />", RegexOptions.Multiline);


            // The result has no html or body wrapper, and lines that match no rule stay plain text
            // with their newlines.
            return markdownText;
        }
    }
}

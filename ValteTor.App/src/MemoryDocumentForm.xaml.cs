/*
 * Shows a window that lists memory file documents, shows their upload root folder and edits their
 * tags. The document collection comes from the caller and is bound by reference, so tag edits
 * change the caller's document objects. Selecting a row copies its tag text into the tag box, and
 * the set-tag command writes the box back to the selected document. The window sets its own
 * DataContext, so XAML bindings resolve against its Documents property.
 */
namespace ValteTor.App
{

    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using ValteTor.Memory;


    public partial class MemoryDocumentForm : Window
    {
        /// <summary>
        /// Shown in the folder path text block by Sync; it is not used to read or write files here.
        /// </summary>
        private readonly string _uploadRootFolder;


        public ObservableCollection<ValteTor.Memory.MemoryFileDocument> Documents
        {
            get;
        }


        public MemoryDocumentForm(string uploadRootFolder, ObservableCollection<ValteTor.Memory.MemoryFileDocument> documents)
        {
            this._uploadRootFolder = uploadRootFolder;

            // Assigned before InitializeComponent, so the collection is already set when bindings
            // are first evaluated.
            this.Documents = documents;

            this.InitializeComponent();

            this.DataContext = this;

            this.Sync();

            this.Localize();
        }

        private void Localize()
        {
            this.Title = ValteTor.App.Properties.StringResources.MemoryDocumentForm_Title;

            // Assumes the first three columns are document, file and tag, in that order.
            var gridView = this.DocumentListView.View as GridView;
            if (gridView is not null)
            {
                var columns = gridView.Columns;
                if (columns is not null && columns.Count > 0)
                {
                    gridView.Columns![0].Header = ValteTor.App.Properties.StringResources.Document;
                    gridView.Columns![1].Header = ValteTor.App.Properties.StringResources.File;
                    gridView.Columns![2].Header = ValteTor.App.Properties.StringResources.Tag;
                }
            }

            this.MemoryDocumentContextMenuItem.Header = ValteTor.App.Properties.StringResources.MemoryDocumentSetTag;

            this.TagGuideGroupBox.Header = ValteTor.App.Properties.StringResources.TagGuide;

            this.UpdateButton.Content = ValteTor.App.Properties.StringResources.Update;

            // Wrapping the text in AccessText lets an underscore in the resource string act as the
            // button's access key.
            var buttonText = new AccessText()
            {
                Text = ValteTor.App.Properties.StringResources.CloseButton,
            };
            this.CloseButton.Content = buttonText;
        }

        private void Sync()
        {
            this.FolderPathTextBlock.Text = this._uploadRootFolder;
        }


        private void OnTagSetRequested(object sender, RoutedEventArgs e)
        {
            string tags = this.TagTextBox.Text;
            // An empty box returns early, so this command never clears a document's tags.
            if (string.IsNullOrEmpty(tags))
            {
                return;
            }

            var document = this.DocumentListView.SelectedItem as MemoryFileDocument;
            if (document is not null)
            {
                // Replaces the existing tags, then reads TagText back so the box shows the tags as
                // the document now holds them.
                document.Tags.Clear();
                document.AddTag(tags);

                this.TagTextBox.Text = document.TagText;
            }
        }

        private void OnDocumentSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var document = this.DocumentListView.SelectedItem as MemoryFileDocument;
            // The selection becomes null when it is cleared; the box then keeps the previous
            // document's text.
            if (document is not null)
            {

                this.SyncDocument(document);
            }
        }

        /// <summary>
        /// 문서를 동기화 합니다.
        /// </summary>
        /// <param name="document">문서 객체 입니다.</param>
        private void SyncDocument(MemoryFileDocument document)
        {
            this.TagTextBox.Text = document.TagText;
        }

        private void OnCloseRequested(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

}

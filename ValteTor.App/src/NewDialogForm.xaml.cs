/*
 * A dialog that proposes a path for a new dialog text file inside the dialog folder. The name
 * starts as a timestamp and is replaced by the topic text as the user types. OK copies the shown
 * path and the checkbox value into the public properties and closes. Close leaves the properties
 * at their defaults, a null path and false.
 */
using ValteTor.Core;
using ValteTor.App.Properties;
using System.Windows;
using System.Windows.Controls;
using System.IO;

namespace ValteTor.App
{
    public partial class NewDialogForm : Window
    {
        public bool IsPreDialogSave { get; private set; }
        public string DialogFilePath { get; private set; }

        public NewDialogForm()
        {
            InitializeComponent();
            Localize();
            Synch();
        }

        private void Synch()
        {
            // A 14-digit local timestamp plus .txt, down to seconds, so two windows opened in the
            // same second propose the same name.
            var fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
            var path = Path.Join(FolderFileProvider.Instance.DialogFolderPath, fileName);
            DialogPathTextBlock.Text = path;

        }

        private void Localize()
        {
            Title = ValteTor.App.Properties.StringResources.NewDialogForm_Title;
            NewDialogGuideTextBlock.Text = StringResources.NewDialogGuide;
            TopicTextBlock.Text = StringResources.DialogTopic;
            DialogPathLabelTextBlock.Text = StringResources.DialogFilePath;
            IsPreDialogSaveCheckBox.Content = StringResources.IsPreDialogSave;
            var accessText = new System.Windows.Controls.AccessText
            {
                Text = ValteTor.App.Properties.StringResources.CloseButton
            };
            CloseButton.Content = accessText;

            var okAccessText = new System.Windows.Controls.AccessText
            {
                Text = ValteTor.App.Properties.StringResources.OkButton
            };
            OkButton.Content = okAccessText;
        }

        private void OnOkRequested(object sender, RoutedEventArgs e)
        {
            // The path is read from the displayed text, which holds either the timestamp name or
            // the last topic name.
            DialogFilePath = DialogPathTextBlock.Text;
            // An unchecked or indeterminate checkbox counts as false.
            IsPreDialogSave = IsPreDialogSaveCheckBox.IsChecked ?? false;

            this.Close();
    
        }
    


        private void OnCloseRequested(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnTopicChanged(object sender, TextChangedEventArgs e)
        {
            // The topic is used as typed; an empty topic gives a file named just ".txt".
            var fileName = TopicTextBox.Text + ".txt";
            var path = Path.Join(FolderFileProvider.Instance.DialogFolderPath, fileName);
            DialogPathTextBlock.Text = path;
        }
    }
}

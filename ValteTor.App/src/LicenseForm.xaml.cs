/*
 * A window that shows the current license state in its title and lets the user submit an email and
 * license key. Localize fills labels from string resources and sets the title from the state
 * passed to the constructor. Submitting asks LicenseManager for the status of the Vision edition
 * and shows a message for the result. A Full or Evaluation result writes the entered data as JSON
 * to the license file, and the title is then refreshed from the new state.
 */
using ValteTor.Core;
using NLog;
using ValteTor.Core.License;
using System.IO;
using System.Text.Json;
using System.Windows;

namespace ValteTor.App
{
    public partial class LicenseForm : Window
    {
        /// <summary>
        /// Starts as the constructor argument and is replaced after each submission; UpdateTitle
        /// reads it.
        /// </summary>
        private LicenseStatus _licenseState;

        public LicenseForm(LicenseStatus licenseState)
        {
            InitializeComponent();
            _licenseState = licenseState;
            // Must follow InitializeComponent, which creates the named controls, and the
            // assignment above, because UpdateTitle reads the state.
            Localize();
        }

        private void Localize()
        {
            UpdateTitle();

            LicenseKeyTextBlock.Text = Properties.StringResources.LicenseKey;
            EmailTextBlock.Text = Properties.StringResources.Email;
            SubmitLicenseButton.Content = Properties.StringResources.SubmitLicense;
            // With AccessText, an underscore in the resource string marks an access key.
            var accessText = new System.Windows.Controls.AccessText
            {
                Text = Properties.StringResources.CloseButton
            };
            CloseButton.Content = accessText;
        }

        private void UpdateTitle()
        {
            switch (_licenseState)
            {
                case LicenseStatus.Evaluation:
                    Title = Properties.StringResources.EvalutionLicense;
                    break;
                case LicenseStatus.Full:
                    Title = Properties.StringResources.FullLicense;
                    break;
                // Any other state, such as Invalid, shows the enum member's name as the title.
                default:
                    Title = _licenseState.ToString();
                    break;
            }
        }

        private void OnCloseRequested(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnSubmitLicense(object sender, RoutedEventArgs e)
        {
            // The email text is stored as Passphrase; both values are taken as typed, with no
            // trimming or checks here.
            var licenseInfo = new LicenseInfo()
            {
                Passphrase = EmailTextBox.Text,
                Key = LicenseKeyTextBox.Text
            };

            // The stored state is replaced even when the result is Invalid, so the title always
            // reflects the last submission.
            _licenseState = LicenseManager.GetLicenseStatus(VersionKind.Vision, licenseInfo);

            switch (_licenseState)
            {
                case LicenseStatus.Full:
                    MessageBox.Show(Properties.StringResources.FullLicense, "License", MessageBoxButton.OK, MessageBoxImage.Information);
                    WriteLicenseFile(licenseInfo);
                    break;
                case LicenseStatus.Evaluation:
                    MessageBox.Show(Properties.StringResources.EvalutionLicense, "License", MessageBoxButton.OK, MessageBoxImage.Information);
                    WriteLicenseFile(licenseInfo);
                    break;
                // Nothing is written for Invalid, so an existing license file is left untouched.
                case LicenseStatus.Invalid:
                    MessageBox.Show(Properties.StringResources.NoLicense, "License", MessageBoxButton.OK, MessageBoxImage.Information);
                    break;
            }

            UpdateTitle();
        }

        /// <summary>
        /// Overwrites the file at the provider's license path; an I/O exception is not caught here
        /// and leaves the submit handler.
        /// </summary>
        private void WriteLicenseFile(LicenseInfo licenseInfo)
        {
            var json = JsonSerializer.Serialize(licenseInfo);
            File.WriteAllText(FolderFileProvider.Instance.LicenseFilePath, json);
        }
    }
}

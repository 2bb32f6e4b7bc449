/*
 * Runs startup in a fixed order. The version is set, the folders are created, then the log and the
 * settings are set up. The main window is shown disabled and its web view is made ready before any
 * licence dialog appears. An invalid licence gets one pass through the two licence forms, and the
 * app shuts down if the licence is still invalid. Once the licence is valid, the three workers are
 * built and handed to MainWindow.Start.
 */
using System.IO;
using System.Text.Json;
using System.Windows;
using ValteTor.Core;
using ValteTor.Core.License;
using ValteTor.Core.Worker;
using ValteTor.Service;
using FolderFileProvider = ValteTor.Core.FolderFileProvider;
using VersionKind = ValteTor.Core.License.VersionKind;

namespace ValteTor.App;

/// <summary>
/// Starts the program: folders, log and settings, then MainWindow (disabled, so NoLicenseForm can
/// open its page in the answer view), the licence gate, and the workers once the licence is valid.
/// </summary>
public partial class App : Application
{
    protected override async void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);

        // The folders and the log path depend on the version.
        FolderFileProvider.Version = VersionKind.Vision;
        var folders = FolderFileProvider.Instance;
        foreach (var path in new[] { folders.DataFolderPath, folders.DocumentsFolderPath, folders.OutputFolderPath, folders.DialogFolderPath })
        {
            // CreateDirectory does nothing for a folder that already exists, so repeated starts
            // are fine.
            Directory.CreateDirectory(path);
        }
        LogHandler.Initialize(true);
        // Forces the settings singleton to be created here, after the folders and the log are
        // ready.
        _ = Setting.Instance;

        // The window stays disabled until Start stores the workers. Until then the menu handlers
        // would pass null workers to the screens.
        var mainWindow = new MainWindow { IsEnabled = false };
        mainWindow.Show();
        // This is awaited before the licence check because NoLicenseForm navigates the answer
        // view, and AppContainer.WebView only holds that view after this call.
        await mainWindow.InitializeWebViewAsync();

        var licenseStatus = GetLicenseStatus();
        if (!IsValid(licenseStatus))
        {
            // Both forms are modal. The status is read again afterwards because LicenseForm may
            // have written license.json.
            new NoLicenseForm(licenseStatus) { Owner = mainWindow }.ShowDialog();
            new LicenseForm(licenseStatus) { Owner = mainWindow }.ShowDialog();
            licenseStatus = GetLicenseStatus();
            if (!IsValid(licenseStatus))
            {
                // A second invalid status ends the app before any worker is built.
                Shutdown();
                return;
            }
        }

        AIServiceProvider.UpdateTextCompletionConnector();
        // The builder returns a base type, and each cast matches the work type asked for. Assist
        // gives the instruction worker, and Navigation with the Plan or Pace pilot gives the other
        // two.
        var instructionWorker = (InstructionWorker)AIWorkerBuilder.Build(new AIWorkEnv
        {
            WorkType = AIWorkTypeKind.Assist,
            OutputFolderPath = folders.OutputFolderPath,
            DocumentFolderPath = folders.DocumentsFolderPath
        });
        var planNavigator = (PlanNavigator)AIWorkerBuilder.Build(
            new AIWorkEnv { WorkType = AIWorkTypeKind.Navigation, PilotWorkerType = PilotWorkerTypeKind.Plan });
        var pacePilot = (PacePilot)AIWorkerBuilder.Build(
            new AIWorkEnv { WorkType = AIWorkTypeKind.Navigation, PilotWorkerType = PilotWorkerTypeKind.Pace });
        mainWindow.Start(instructionWorker, planNavigator, pacePilot, licenseStatus);
    }

    /// <summary>
    /// Asks the licence manager about license.json, which LicenseForm writes.
    /// </summary>
    private static LicenseStatus GetLicenseStatus()
    {
        var path = FolderFileProvider.Instance.LicenseFilePath;
        // A missing file, or a file holding JSON null, ends up as an empty LicenseInfo, so the
        // manager always receives an object.
        var licenseInfo = File.Exists(path) ? JsonSerializer.Deserialize<LicenseInfo>(File.ReadAllText(path)) : null;
        return LicenseManager.GetLicenseStatus(VersionKind.Vision, licenseInfo ?? new LicenseInfo());
    }

    /// <summary>
    /// Only Full and Evaluation count as valid. Every other status sends the user through the
    /// licence forms.
    /// </summary>
    private static bool IsValid(LicenseStatus licenseStatus)
        => licenseStatus is LicenseStatus.Full or LicenseStatus.Evaluation;
}

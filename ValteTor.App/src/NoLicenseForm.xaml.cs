using ValteTor.App.Properties; // StringResources 네임스페이스
using ValteTor.Core.License; // LicenseStatus 네임스페이스
using System.Windows; // RoutedEventArgs, MessageBox 등 WPF 기본 요소 위해
using System.Windows.Controls; // Button 사용을 위해
using System.Windows.Markup; // IComponentConnector 등 WPF 기본 요소 위해

namespace ValteTor.App;

// Partial class structure for WPF
public partial class NoLicenseForm : Window, IComponentConnector
{
    // Field to store the license status passed to the constructor
    public readonly LicenseStatus LicenseState;

    // Constructor accepting LicenseStatus
    public NoLicenseForm(LicenseStatus licenseState)
    {
        InitializeComponent(); // WPF visual element initialization
        LicenseState = licenseState;
        Localize(); // Apply localization for static texts and title
    }

    /**
     * @brief 폼의 UI 요소들을 문자열 리소스로부터 로드하여 현지화합니다.
     * @details 윈도우 제목, 버튼 텍스트 등을 현재 UI 문화권에 맞게 StringResources 값으로 설정합니다.
     */
    void Localize()
    {
        UpdateTitle();

        // NoLicenseForm.Title (Name) -> NoLicenseForm UI 문자열
        this.Title = StringResources.NoLicenseForm;

        // CloseButton (Content) -> CloseButton UI 문자열
        var closeButtonContent = new AccessText { Text = StringResources.CloseButton };
        this.CloseButton.Content = closeButtonContent;
    }

    void UpdateTitle()
    {
        switch (LicenseState)
        {
            case LicenseStatus.Trial: // 시험용 라이선스중
                this.Title = StringResources.EvalutionLicense;
                break;

            case LicenseStatus.Full: // 정식 라이선스 사용중
                this.Title = StringResources.FullLicense;
                break;

            default:
                this.Title = LicenseState.ToString();
                break;
        }
    }

    /**
     * @brief 폼을 닫는 이벤트 핸들러 - WPF 버전
     * @details "닫기" 버튼 클릭 시 호출됩니다. `this.Close()`를 호출하여 폼을 닫습니다.
     */
    // Event handler for WPF Button Click
    private void OnCloseRequested(object sender, RoutedEventArgs e)
    {
        this.Close();
    }

    /**
     * @brief 시험용 라이선스 요청 이벤트 핸들러 (웹 페이지 이동, WPF 버전)
     * @details "시험용 라이선스 요청" 버튼 클릭 시 호출되어, 관련 웹 페이지를 엽니다. WebView2 컨트롤을 사용합니다.
     */
    private void OnTrialLicenseRequest(object sender, RoutedEventArgs e) // Event handler for WPF Button Click
    {
        // WebView2 컨트롤을 사용하여 특정 웹 페이지로 이동
        string url = "http://www.vendor.example/product/request-license/";

        AppContainer.WebView.CoreWebView2.Navigate(url);
        MessageBox.Show(StringResources.TrialLicenseRequestGuide, "License",
            MessageBoxButton.OK, MessageBoxImage.Information);

        Close();
    }
}

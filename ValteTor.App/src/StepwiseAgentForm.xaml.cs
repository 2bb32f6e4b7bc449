/*
 * A WPF window for running a stepwise agent. The user types a goal and edits a comma-separated
 * list of skill names to exclude. The run uses the AI vendor and model flags from the global
 * settings, and the agent's notification messages are appended to a history text box as they
 * arrive.
 */
using ValteTor.Core;
using ValteTor.Core.Worker;
using ValteTor.Service;
using System.Windows;
using System.Windows.Controls;

namespace ValteTor.App
{
    /// <summary>
    /// StepwiseAgentForm.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class StepwiseAgentForm : Window
    {
        private readonly PacePilot _agent;


        public StepwiseAgentForm(PacePilot agent)
        {
            _agent = agent;
            InitializeComponent();
            // The handler is attached after InitializeComponent because it writes to
            // ExecuteHistoryTextBox, which must already exist.
            _agent.Notified += OnAgentNotified;

            // The box starts with every stored skill name, so all skills are excluded until the
            // user deletes names from it.
            List<string> skills = AIWorkEnv.SkillStore.Skills.Select(skill => skill.Value.Name).ToList();
            ExcludingSkillsTextBox.Text = string.Join(", ", skills);
        }

        private void OnAgentNotified(object? sender, string? message)
        {
            if (string.IsNullOrEmpty(message))
                return;

            // Notifications may arrive off the UI thread, so the append is marshalled through the
            // dispatcher at Background priority, and the raising thread waits for it to finish.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, () =>
            {
                ExecuteHistoryTextBox.Text += System.Environment.NewLine + message;
            });
        }

        private void OnCloseRequested(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void ORunRequested(object sender, RoutedEventArgs e)
        {
            PlanStateTextBlock.Visibility = Visibility.Visible;

            string? goal = GoalTextBox.Text;
            if (string.IsNullOrEmpty(goal))
            {
                MessageBox.Show("목표를 작성해야 합니다.");
                return;
            }

            AIServiceVendorKind vendor = Setting.Instance.AIService.Vendor;
            bool preview = Setting.Instance.AIService.IsUsePreviewModel;
            bool light = Setting.Instance.AIService.IsUseLightweightModel;
            LlmServiceSetting llmServiceSetting = ServiceSettingProvider.ProvideServiceSetting(vendor, preview, light, false);

            IList<string> excludedSkills = GetExcludedSkills();
            AgentRunRequest request = new AgentRunRequest(goal, excludedSkills, llmServiceSetting, null);

            PlanStateTextBlock.Text = "실행 중...";
            try
            {
                // Any exception from the run is shown in a message box, and the status text is
                // hidden whether the run succeeded or failed.
                await _agent.FirstPlanAndRun(request);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Problem", MessageBoxButton.OK);
            }
            PlanStateTextBlock.Visibility = Visibility.Hidden;
        }

        private IList<string> GetExcludedSkills()
        {
            List<string> skills = new List<string>();

            // Blank entries are dropped after trimming; for example, " a, ,b" becomes ["a", "b"].
            string[] words = ExcludingSkillsTextBox.Text.Split(",");
            foreach (string word in words)
            {
                string trim = word.Trim();
                if (!string.IsNullOrEmpty(trim))
                    skills.Add(trim);
            }

            return skills;
        }
    }
}

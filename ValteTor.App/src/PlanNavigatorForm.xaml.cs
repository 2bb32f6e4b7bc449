/*
 * Window where a user enters a goal, has the plan navigator build a plan of steps, runs that plan
 * and views its answer, and can pass the answer on to a text-handling dialog. The Plan handler
 * stores the resulting plan in a field that the Execute handler later reads, so execution only
 * does work after a plan has been created. Both handlers build the same request from the goal, the
 * excluded skill names and a service setting taken from the current AI service settings. Both
 * buttons are disabled during each async call and re-enabled afterward.
 */
using ValteTor.App.Properties;
using ValteTor.Core;
using ValteTor.Core.Worker;
using ValteTor.Service;
using System.Windows;
using System.Windows.Controls;

namespace ValteTor.App
{
  /// <summary>
  /// PlanNavigatorForm.xaml の相互作用ロジック
  /// </summary>
  public partial class PlanNavigatorForm: Window
  {
    private readonly PlanNavigator _planNavigator;
    private readonly InstructionWorker _instructionWorker;
    private Plan? _plan;
    /// <summary>
    /// Skill names that are always excluded from planning; they are kept out of the editable text
    /// box.
    /// </summary>
    private readonly List<string> _skillsToRemove;

    public PlanNavigatorForm(
      PlanNavigator planNavigator,
      InstructionWorker instructionWorker
    )
    {
      _planNavigator = planNavigator;
      _instructionWorker = instructionWorker;
      InitializeComponent();

      {
        // GetExcludedFunctions adds these names back to every request, so they stay excluded
        // whatever the user types.
        _skillsToRemove = ["AgentSkill", "StandardSkill", "TextSkill", "UserSkill"];
        var skills = AIWorkEnv.SkillStore.Skills.Select(skill => skill.Value.Name).ToList();
        // The box starts out listing every other skill in the store, so by default all skills are
        // excluded until the user deletes names; a store holding TextSkill and X shows just "X".
        skills.RemoveAll(skill => _skillsToRemove.Contains(skill));
        ExcludingSkillsTextBox.Text = string.Join(", ", skills);
      }

      Localize();
    }

    private void Localize()
    {
      Title = StringResources.PlanNavigatorForm_Title;

      GoalGroup.Header = StringResources.GoalGroup;
      ExcludingSkillsGroup.Header = StringResources.ExcludingSteps;
      PlanGroupBox.Header = StringResources.Plan;
      PlanExecuteResultGroup.Header = StringResources.PlanExecuteResult;

      PlanButton.Content = StringResources.Plan;
      ExecuteButton.Content = StringResources.Execute;
      PlanStateTextBlock.Text = StringResources.PlanState;
      ExecuteStateTextBlock.Text = StringResources.ExecuteState;
      CloseButton.Content = new AccessText { Text = StringResources.CloseButton };
    }

    private void OnCloseRequested(object sender, RoutedEventArgs args)
    {
      Close();
    }

    private async void OnPlanRequested(object sender, RoutedEventArgs args)
    {
      AIWorkEnv.SkillStore.NotNull();

      SyncButtons(false);

      var goal = GoalTextBox.Text;
      // Only null or empty is rejected, so a whitespace-only goal is sent on. The buttons are
      // re-enabled here because they were disabled above.
      if (string.IsNullOrEmpty(goal))
      {
        MessageBox.Show(StringResources.InvalidGoalMessage);
        SyncButtons(true);
        return;
      }

      {
        PlanStateTextBlock.Visibility = Visibility.Visible;

        var vendor = Setting.Instance.AIService.Vendor;
        var isUsePreviewModel = Setting.Instance.AIService.IsUsePreviewModel;
        var isUseLightweightModel = Setting.Instance.AIService.IsUseLightweightModel;
        var setting = ServiceSettingProvider.ProvideServiceSetting(vendor, isUsePreviewModel, isUseLightweightModel);
        var excludingSkills = GetExcludedFunctions();
        var request = new AgentRunRequest(goal, excludingSkills, setting);
        try
        {
          // Both boxes are cleared first, so a failed plan leaves no stale plan or result text on
          // screen.
          PlanTextBox.Text = string.Empty;
          PlanExecuteResultTextBox.Text = string.Empty;
          // If PlanAsync throws, the assignment is skipped and _plan keeps any earlier plan, even
          // though its text has been cleared.
          _plan = await _planNavigator.PlanAsync(request);
          PlanTextBox.Text = _plan?.Content;
        }
        catch (Exception ex)
        {
          var message = StringResources.PlanNavigatorForm_InvalidUsingSkill;
          // Each {…} placeholder whose inner text is exactly e.Message becomes the exception
          // message, and other placeholders stay as written; "Error: {e.Message}" with message
          // "timeout" becomes "Error: timeout".
          var pattern = @"\{(.*?)\}";
          var replaced = System.Text.RegularExpressions.Regex.Replace(
            message,
            pattern,
            match => match.Groups[1].Value == "e.Message" ? ex.Message : match.Value
          );
          MessageBox.Show(this, replaced, "Problem", MessageBoxButton.OK);
        }

        PlanStateTextBlock.Visibility = Visibility.Collapsed;
      }

      SyncButtons(true);
    }

    private async void OnPlanExecuteRequested(object sender, RoutedEventArgs e)
    {
      SyncButtons(false);

      var goal = GoalTextBox.Text;
      var vendor = Setting.Instance.AIService.Vendor;
      var isUsePreviewModel = Setting.Instance.AIService.IsUsePreviewModel;
      var isUseLightweightModel = Setting.Instance.AIService.IsUseLightweightModel;
      var setting = ServiceSettingProvider.ProvideServiceSetting(vendor, isUsePreviewModel, isUseLightweightModel);
      var excludingSkills = GetExcludedFunctions();
      var request = new AgentRunRequest(goal, excludingSkills, setting);
      // With no plan yet, nothing is shown and the buttons are simply re-enabled.
      if (_plan is not null)
      {
        if (_plan.Steps.Count == 0)
        {
          MessageBox.Show(StringResources.PlanNavigatorForm_NoStep);
        }
        else
        {
          ExecuteStateTextBlock.Visibility = Visibility.Visible;
          try
          {
            await _planNavigator.RunAsync(request, _plan);
            // The answer is read from the same plan object that was passed to RunAsync.
            PlanExecuteResultTextBox.Text = _plan.Answer;
          }
          catch (Exception ex)
          {
            var message = StringResources.PlanNavigatorForm_RunError;
            var pattern = @"\{(.*?)\}";
            var replaced = System.Text.RegularExpressions.Regex.Replace(
              message,
              pattern,
              match => match.Groups[1].Value == "exception.Message" ? ex.Message : match.Value
            );
            MessageBox.Show(this, replaced, "Problem", MessageBoxButton.OK);
          }
        }
      }

      ExecuteStateTextBlock.Visibility = Visibility.Collapsed;

      SyncButtons(true);
    }

    private IList<string> GetExcludedFunctions()
    {
      var result = new List<string>();
      // Entries are trimmed and blank ones dropped, and duplicates are kept; "A, ,B" yields the
      // four fixed names followed by A and B.
      var functions = ExcludingSkillsTextBox.Text.Split(",");
      result.AddRange(_skillsToRemove);
      foreach (var function in functions)
      {
        if (!string.IsNullOrWhiteSpace(function))
        {
          result.Add(function.Trim());
        }
      }
      return result;
    }

    private void SyncButtons(bool isEnabled)
    {
      PlanButton.IsEnabled = isEnabled;
      ExecuteButton.IsEnabled = isEnabled;
    }

    private void OnTextHandlingRequested(object sender, RoutedEventArgs e)
    {
      var text = PlanExecuteResultTextBox.Text;
      // The dialog opens only when there is non-blank result text.
      if (!string.IsNullOrWhiteSpace(text))
      {
        var form = new TextHandlingForm(text, _instructionWorker);
        // Shown modally, so this window waits until the dialog closes.
        form.ShowDialog();
      }
    }
  }
}

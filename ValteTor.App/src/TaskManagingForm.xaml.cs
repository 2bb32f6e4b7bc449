/*
 * A window that keeps a tree of tasks and fills it from the text box, either as one task with
 * default fields or as a parent whose subtasks come from an AI answer. Selecting a task or
 * toggling a check box rewrites the details text. A toggle also rolls completion up to the parent
 * through FindParentTask, which scans only the top-level collection. AIService builds a request
 * from the global AI settings, sends it through the InstructionWorker the window was given, and
 * returns the text of the last message in the answer.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ValteTor.Core;
using ValteTor.Core.Worker;

namespace ValteTor.App
{
    public partial class TaskManagingForm : Window
    {
        /// <summary>
        /// Holds only top-level tasks, while subtasks live in each item's own Subtasks collection.
        /// </summary>
        public ObservableCollection<TaskItem> Tasks { get; set; }

        private readonly InstructionWorker _instructionWorker;

        public TaskManagingForm(InstructionWorker instructionWorker)
        {
            _instructionWorker = instructionWorker;
            InitializeComponent();
            Tasks = new ObservableCollection<TaskItem>();
            // Binding to the observable collection makes each Add show up in the tree without a
            // manual refresh.
            TaskTreeView.ItemsSource = Tasks;
            TaskTreeView.SelectedItemChanged += TaskTreeView_SelectedItemChanged;
        }

        private void AddTask_Click(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace-only input is ignored and the box is left unchanged.
            if (!string.IsNullOrWhiteSpace(TaskInput.Text))
            {
                // The due date is seven days after creation, so a task created Monday 09:00 is due
                // the next Monday 09:00.
                var newTask = new TaskItem
                {
                    Name = TaskInput.Text,
                    CreatedDate = DateTime.Now,
                    DueDate = DateTime.Now.AddDays(7),
                    Priority = TaskPriority.Medium,
                    Category = "일반"
                };
                Tasks.Add(newTask);
                TaskInput.Clear();
                UpdateTaskDetails(newTask);
            }
        }

        private void UpdateTaskDetails(TaskItem task)
        {
            TaskDetails.Text = $"Task: {task.Name}\n" +
                               $"Created: {task.CreatedDate}\n" +
                               $"Due: {task.DueDate}\n" +
                               $"Priority: {task.Priority}\n" +
                               $"Category: {task.Category}\n" +
                               $"Completed: {(task.IsCompleted ? "Yes" : "No")}";
        }

        private async void BreakdownActivity_Click(object sender, RoutedEventArgs e)
        {
            // The text is not checked for emptiness here, so it is sent as typed.
            string activity = TaskInput.Text;
            string[] subtaskNames;
            try
            {
                // If this throws, a message box is shown and the method returns, so nothing is
                // added and the input text stays.
                subtaskNames = await AIService.BreakdownActivity(_instructionWorker, activity);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Problem", MessageBoxButton.OK);
                return;
            }
            // Only names are set, so dates, priority and category keep their type defaults.
            var parentTask = new TaskItem { Name = activity };

            foreach (var subtaskName in subtaskNames)
            {
                // Each non-empty trimmed line becomes one subtask, so "Plan\n\n Buy \n" yields
                // "Plan" and "Buy".
                parentTask.Subtasks.Add(new TaskItem { Name = subtaskName });
            }

            Tasks.Add(parentTask);
            TaskInput.Clear();
        }

        private async void GenerateAdvice_Click(object sender, RoutedEventArgs e)
        {
            if (TaskTreeView.SelectedItem is TaskItem selectedTask)
            {
                try
                {
                    string advice = await AIService.GetAdvice(_instructionWorker, selectedTask.Name);
                    AIAdvice.Text = advice;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Problem", MessageBoxButton.OK);
                }
            }
        }

        private void Task_Checked(object sender, RoutedEventArgs e)
        {
            UpdateTaskCompletion(sender as CheckBox, true);
        }

        private void Task_Unchecked(object sender, RoutedEventArgs e)
        {
            UpdateTaskCompletion(sender as CheckBox, false);
        }

        private void UpdateTaskCompletion(CheckBox checkBox, bool isCompleted)
        {
            // The check box's DataContext is the task shown in its row, and any other context is
            // ignored.
            if (checkBox?.DataContext is TaskItem task)
            {
                task.IsCompleted = isCompleted;
                UpdateParentTaskCompletion(task);
                // The details shown are refreshed for the selected task, which need not be the one
                // just toggled.
                if (TaskTreeView.SelectedItem is TaskItem selectedTask)
                {
                    UpdateTaskDetails(selectedTask);
                }
            }
        }

        private void UpdateParentTaskCompletion(TaskItem task)
        {
            var parent = FindParentTask(task);
            if (parent != null)
            {
                // The parent is complete only while every subtask is, so unchecking one subtask
                // clears the parent.
                parent.IsCompleted = parent.Subtasks.All(t => t.IsCompleted);
                // The recursion ends once no parent is found, which is always the case for a
                // top-level task.
                UpdateParentTaskCompletion(parent);
            }
        }

        private TaskItem FindParentTask(TaskItem childTask)
        {
            // The first match is returned, and Contains compares by reference because TaskItem
            // does not override Equals.
            foreach (var task in Tasks)
            {
                if (task.Subtasks.Contains(childTask))
                {
                    return task;
                }
            }
            return null;
        }

        private void TaskTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // When the selection is cleared, NewValue is not a TaskItem, so the previous details
            // stay visible.
            if (e.NewValue is TaskItem selectedTask)
            {
                UpdateTaskDetails(selectedTask);
            }
        }
    }

    /// <summary>
    /// IsCompleted is the only property that raises PropertyChanged, so changes to the others after
    /// binding do not reach the view.
    /// </summary>
    public class TaskItem : INotifyPropertyChanged
    {
        private bool _isCompleted;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }
        public bool IsCompleted
        {
            get => _isCompleted;
            // The event fires even when the value is unchanged.
            set { _isCompleted = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsCompleted))); }
        }
        public DateTime CreatedDate { get; set; }
        public DateTime DueDate { get; set; }
        public TaskPriority Priority { get; set; }
        public string Category { get; set; }
        public ObservableCollection<TaskItem> Subtasks { get; set; } = new ObservableCollection<TaskItem>();
    }

    /// <summary>
    /// The worker's tips for a task (Pipeline.GenerateTaskTip), one step to a line: the advice, and the
    /// breakdown's sub-tasks.
    /// </summary>
    public static class AIService
    {
        public static async Task<string[]> BreakdownActivity(InstructionWorker instructionWorker, string activity)
        {
            // Trimming also strips the carriage return left by CRLF line endings.
            return (await GetAdvice(instructionWorker, activity)).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        }

        public static async Task<string> GetAdvice(InstructionWorker instructionWorker, string taskName)
        {
            // The settings are read on every call, so a changed vendor or model flag applies to
            // the next request.
            var aiService = Setting.Instance.AIService;
            var setting = ServiceSettingProvider.ProvideServiceSetting(aiService.Vendor, aiService.IsUsePreviewModel, aiService.IsUseLightweightModel);
            // A fresh Pipeline and an empty ChatHistory are used each time, so no conversation
            // carries over between requests.
            var answer = await instructionWorker.GenerateTaskTipAsync(new GenerationRequest(new Pipeline(), setting, new ChatHistory(), taskName));
            return answer.LastContent.Content;
        }
    }
}

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ValteTor.App
{
    public partial class TaskManagingForm : Window
    {
        public ObservableCollection<TaskItem> Tasks { get; set; }

        public TaskManagingForm()
        {
            InitializeComponent();
            Tasks = new ObservableCollection<TaskItem>();
            TaskTreeView.ItemsSource = Tasks;
            TaskTreeView.SelectedItemChanged += TaskTreeView_SelectedItemChanged;
        }

        private void AddTask_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(TaskInput.Text))
            {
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

        private void BreakdownActivity_Click(object sender, RoutedEventArgs e)
        {
            string activity = TaskInput.Text;
            string[] subtaskNames = AIService.BreakdownActivity(activity);
            var parentTask = new TaskItem { Name = activity };

            foreach (var subtaskName in subtaskNames)
            {
                parentTask.Subtasks.Add(new TaskItem { Name = subtaskName });
            }

            Tasks.Add(parentTask);
            TaskInput.Clear();
        }

        private void GenerateAdvice_Click(object sender, RoutedEventArgs e)
        {
            if (TaskTreeView.SelectedItem is TaskItem selectedTask)
            {
                string advice = AIService.GetAdvice(selectedTask.Name);
                AIAdvice.Text = advice;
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
            if (checkBox?.DataContext is TaskItem task)
            {
                task.IsCompleted = isCompleted;
                UpdateParentTaskCompletion(task);
            }
        }

        private void UpdateParentTaskCompletion(TaskItem task)
        {
            var parent = FindParentTask(task);
            if (parent != null)
            {
                parent.IsCompleted = parent.Subtasks.All(t => t.IsCompleted);
                UpdateParentTaskCompletion(parent);
            }
        }

        private TaskItem FindParentTask(TaskItem childTask)
        {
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
            if (e.NewValue is TaskItem selectedTask)
            {
                UpdateTaskDetails(selectedTask);
            }
        }
    }

    public class TaskItem
    {
        public string Name { get; set; }
        public bool IsCompleted { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime DueDate { get; set; }
        public TaskPriority Priority { get; set; }
        public string Category { get; set; }
        public ObservableCollection<TaskItem> Subtasks { get; set; } = new ObservableCollection<TaskItem>();
    }

    public static class AIService
    {
        public static string[] BreakdownActivity(string activity)
        {
            return new[] { "Subtask 1", "Subtask 2", "Subtask 3" };
        }

        public static string GetAdvice(string taskName)
        {
            return $"Here's some advice for {taskName}...";
        }
    }
}

using ValteTor.Core;
using System.Text;

namespace ValteTor.Skill
{
    /// <summary>
    /// A skill that reads all source files of a given language extension from a folder
    /// inside the input folder, including its subfolders, and combines them into one text.
    /// </summary>
    public sealed class CodingSkill
    {
        // Static field for the base path
        private static readonly string InputRootFolderPath = FolderFileProvider.Instance.InputFolderPath;

        [Function]
        [Description("Reads all files with the specified programming language extension in the given folder and its subfolders, returning their concatenated content as a single string with separators.")]
        public async Task<string> ReadAllFilesByLanguage(
            [Description("Name of the folder to search within the INPUT folder.")] string folderName,
            [Description("Programming language extension (e.g., 'cs' for C# files).")] string languageExtension)
        {
            // Combine input root folder and folder name into a full path, which must stay inside the input folder
            string inputFolder = Path.GetFullPath(Path.Combine(InputRootFolderPath, folderName));
            string pathFromRoot = Path.GetRelativePath(InputRootFolderPath, inputFolder);

            var combinedContent = new StringBuilder();

            if (pathFromRoot == ".." || pathFromRoot.StartsWith(".." + Path.DirectorySeparatorChar) || Path.IsPathRooted(pathFromRoot))
            {
                return $"Error: Folder is outside the input folder: {folderName}";
            }

            if (!Directory.Exists(inputFolder))
            {
                return $"Error: Folder not found: {inputFolder}";
            }

            try
            {
                string searchPattern = "*." + languageExtension;
                string[] files = Directory.GetFiles(inputFolder, searchPattern, SearchOption.AllDirectories);

                combinedContent.AppendLine($"--- Found {files.Length} files in '{folderName}' with extension '.{languageExtension}' ---");
                combinedContent.AppendLine();

                for (int i = 0; i < files.Length; i++)
                {
                    string filePath = files[i];
                    string relativePath = Path.GetRelativePath(InputRootFolderPath, filePath);

                    // Add separator between files
                    if (i > 0)
                    {
                        combinedContent.AppendLine();
                        combinedContent.AppendLine("========");
                        combinedContent.AppendLine();
                    }

                    try
                    {
                        string content = await File.ReadAllTextAsync(filePath);

                        // Header with relative file path and filename
                        combinedContent.AppendLine($"// File: {relativePath}");
                        combinedContent.AppendLine(content);
                    }
                    catch (Exception readEx)
                    {
                        combinedContent.AppendLine($"// Error reading file: {relativePath}");
                        combinedContent.AppendLine($"// {readEx.Message}");
                    }
                }
            }
            catch (Exception ex)
            {
                return $"Error searching files: {ex.Message}";
            }

            return combinedContent.ToString();
        }
    }
}

/*
 * Provides file operations, each marked [Function] with a description for callers, that read from
 * an input root and read, write, create, list, delete, rename and move inside an output root. Each
 * public method hands back a JSON envelope string instead of throwing. Every path a caller passes,
 * other than a new name for renaming, goes through GetFullPath, which rejects absolute paths and
 * anything that resolves outside the chosen root. Folder descriptions live in one info.json at the
 * output root, and file descriptions in a files.json inside each directory. Both kinds of file are
 * read, changed and rewritten whole under a static SemaphoreSlim (one for info.json, one per
 * files.json path), so overlapping calls in this process don't lose updates. The metadata helpers
 * take their own lock, so they must be called without holding it, and every operation changes the
 * file system before it touches metadata.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq; // Added for LINQ operations
using System.Text; // Required for StringBuilder and Encoding
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Security;
using ValteTor.Core; // FunctionAttribute and FolderFileProvider

namespace ValteTor.Skill
{
    /// <summary>
    /// Provides asynchronous file system operations confined to designated INPUT and OUTPUT roots.
    /// Includes thread-safe management of the json metadata files.
    /// </summary>
    public sealed class FileSystemSkill
    {
        /// <summary>
        /// Stored in files.json when WriteTextFile gets a blank description, when a sync finds a
        /// file with no entry, and when a renamed or moved file had no stored description.
        /// </summary>
        private const string DEFAULT_FILE_DESCRIPTION = "(No description provided)";
        /// <summary>
        /// The matching fallback for info.json entries: used for a blank CreateFolder description
        /// and for a renamed or moved folder that had no stored description.
        /// </summary>
        private const string DEFAULT_FOLDER_DESCRIPTION = "(No description provided)";

        // Static lock for info.json (assumes a single global info.json)
        private static readonly SemaphoreSlim InfoJsonLock = new SemaphoreSlim(1, 1);
        // Dictionary to store SemaphoreSlim for each individual files.json, ensuring per-folder locking
        private static readonly ConcurrentDictionary<string, SemaphoreSlim> FilesJsonLocks = new ConcurrentDictionary<string, SemaphoreSlim>(StringComparer.OrdinalIgnoreCase);

        // Properties to access configured folder paths
        private string InputRootFolder => FolderFileProvider.Instance.InputFolderPath;
        /// <summary>
        /// Read from the provider singleton on each access rather than cached; all output-side
        /// operations and every info.json key are relative to this folder.
        /// </summary>
        private string OutputRootFolder => FolderFileProvider.Instance.OutputFolderPath;
        /// <summary>
        /// The single folder-description file sits at the top of the output root itself, so listing
        /// the root shows it like any other file; InfoJsonLock guards every read and write of it.
        /// </summary>
        private string InfoJsonPath => Path.Combine(OutputRootFolder, "info.json");

        // --- Helper Methods ---
        private string SerializeResult(bool isSuccess, string message, object? data = null, string? errorCode = null)
        {
            // Builds the envelope every public method returns: IsSuccess and Message always, Data
            // only when non-null, ErrorCode only when not blank. The dictionary's values are typed
            // object, so the serializer writes each one by its runtime type. Anonymous objects and
            // lists become nested JSON, while file text or metadata text becomes an escaped JSON
            // string, e.g. Data "{}" comes out as "Data":"{}".
            var result = new Dictionary<string, object>
            {
                ["IsSuccess"] = isSuccess,
                ["Message"] = message
            };
            // PathExists passes a boxed bool, which is non-null even when false, so "Data":false
            // still appears in its result.
            if (data != null)
            {
                result["Data"] = data;
            }
            if (!string.IsNullOrWhiteSpace(errorCode))
            {
                result["ErrorCode"] = errorCode;
            }
            // The output is compact, so the whole envelope is one line of JSON.
            return JsonSerializer.Serialize(result, new JsonSerializerOptions { WriteIndented = false });
        }

        /// <summary>
        /// Both arguments must already be full paths. The root is matched exactly, or as a prefix
        /// that ends in a separator, so sibling folders that share a prefix fail. With root
        /// "/srv/out", both "/srv/out" and "/srv/out/a.txt" pass while "/srv/output/a.txt" fails.
        /// Case is ignored on every platform.
        /// </summary>
        private static bool IsWithinRoot(string fullPath, string rootFull)
        {
            // e.g. "/srv/out/" is trimmed to "/srv/out" here and becomes "/srv/out/" on the next
            // line. A bare root such as "/" is left as "/", and the check on the next line then
            // avoids producing "//".
            string trimmedRoot = Path.TrimEndingDirectorySeparator(rootFull);
            string rootWithSeparator = Path.EndsInDirectorySeparator(trimmedRoot) ? trimmedRoot : trimmedRoot + Path.DirectorySeparatorChar;
            return fullPath.Equals(trimmedRoot, StringComparison.OrdinalIgnoreCase) || fullPath.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Turns a caller's relative path into a normalized absolute path under rootFolder, or
        /// throws. It throws ArgumentException for blank or truly absolute input and
        /// SecurityException when the resolved path escapes the root. The public methods rely on
        /// exactly these two types, catching them into ArgumentError and SecurityError envelopes.
        /// </summary>
        private string GetFullPath(string rootFolder, string relativePath)
        {
            // Because blank input is refused, "." is the way to address the root itself:
            // Combine(root, ".") resolves to the root, which IsWithinRoot accepts by equality.
            if (string.IsNullOrWhiteSpace(relativePath))
                throw new ArgumentException("Relative path cannot be null, empty, or whitespace.", nameof(relativePath));

            // --- Absolute Path Handling Logic ---
            if (Path.IsPathRooted(relativePath))
            {
                // On Unix "/etc/x" has root "/" both before and after GetFullPath, so the lengths
                // match and it throws. On Windows "C:\x" has root "C:\" both ways and also throws.
                // By contrast "\x" has root "\" (length 1) but resolves to a drive root such as
                // "C:\" (length 3). It falls through, loses its leading separator and is treated
                // as relative to rootFolder. The second clause throws for any separator-led path
                // when the platform id is Unix or MacOSX.
                if (Path.GetPathRoot(relativePath)?.Length == Path.GetPathRoot(Path.GetFullPath(relativePath))?.Length ||
                    ((relativePath.StartsWith(Path.DirectorySeparatorChar.ToString()) || relativePath.StartsWith(Path.AltDirectorySeparatorChar.ToString())) && // Covers both / and \
                     (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)))
                {
                    // Reaches callers as an ArgumentError envelope, with this text in the message.
                    throw new ArgumentException("Path must be relative, it cannot be an absolute path.", nameof(relativePath));
                }

                // Remove leading separators so the path is combined relative to the root.
                relativePath = relativePath.TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            // --- End Absolute Path Handling Logic ---

            // Traversal check for paths that might contain ".."
            if (relativePath.StartsWith("..") || relativePath.Contains(Path.DirectorySeparatorChar + ".." ) || relativePath.Contains(Path.AltDirectorySeparatorChar + ".."))
            {
                // A path with a ".." segment is resolved and checked before anything else. Under
                // "/srv/out", "../secret.txt" resolves to "/srv/secret.txt" and throws, while
                // "a/../b.txt" resolves to "/srv/out/b.txt" and passes. The text test also matches
                // names that merely start with "..", such as "..notes", which simply go through
                // the same containment check.
                string combined = Path.GetFullPath(Path.Combine(rootFolder, relativePath));
                string rootFull = Path.GetFullPath(rootFolder);
                if (!IsWithinRoot(combined, rootFull))
                {
                    throw new SecurityException($"Path traversal detected. Relative path '{relativePath}' attempts to access outside the designated root folder.");
                }
            }

            // Every path, with or without "..", is resolved and tested again here, so what this
            // method returns is always a full path inside the root.
            string combinedPath = Path.GetFullPath(Path.Combine(rootFolder, relativePath));
            string rootFolderFull = Path.GetFullPath(rootFolder); // Ensure rootFolder itself is absolute

            if (!IsWithinRoot(combinedPath, rootFolderFull))
            {
                throw new SecurityException($"Path traversal detected. Attempted access outside the designated root folder. Path: '{combinedPath}' vs Root: '{rootFolderFull}'");
            }
            // Callers use this resolved form for all File and Directory calls and for locating
            // files.json. The keys in info.json are built from the caller's original text instead.
            return combinedPath;
        }

        // Helper for synchronizing files.json for a given directory - used by GetFilesInFolderInformation to ensure accurate info
        private async Task<string> SyncFolderFilesInformationInternal(string fullFolderPath, string relativeFolderPathForMessage)
        {
            // Reconciles one folder's files.json with the files actually in the folder: entries
            // for missing files are dropped, unlisted files get the default description and
            // existing descriptions are kept. It takes that files.json's lock itself, so callers
            // must not hold it. Failures inside the locked section come back as a SyncError
            // envelope rather than an exception. The lock key is this combined path, built the
            // same way as in the other files.json helpers, so they all share one semaphore per
            // folder.
            string filesJsonPath = Path.Combine(fullFolderPath, "files.json");
            // Get or create a specific lock for this files.json path
            var fileLock = FilesJsonLocks.GetOrAdd(filesJsonPath, _ => new SemaphoreSlim(1, 1));
            int filesAdded = 0;
            int filesRemoved = 0;

            // The wait comes before the try, so the Release in finally only runs after the lock
            // was actually acquired.
            await fileLock.WaitAsync().ConfigureAwait(false);
            try
            {
                // Keys are case-insensitive, so "Report.txt" in the JSON and "report.txt" on disk
                // count as the same file.
                var currentJsonData = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // A missing or blank files.json leaves this map empty, so every file in the folder
                // is then added with the default description.
                if (File.Exists(filesJsonPath))
                {
                    string jsonContent = await File.ReadAllTextAsync(filesJsonPath, Encoding.UTF8).ConfigureAwait(false);
                    if (!string.IsNullOrWhiteSpace(jsonContent))
                    {
                        try
                        {
                            // Deserialize returns a dictionary with the default comparer, so it is
                            // copied into a case-insensitive one before any lookup.
                            var deserialized = JsonSerializer.Deserialize<Dictionary<string, string>>(jsonContent);
                            if (deserialized != null)
                            {
                                currentJsonData = new Dictionary<string, string>(deserialized, StringComparer.OrdinalIgnoreCase);
                            }
                        }
                        catch (JsonException jsonEx)
                        {
                            // A corrupt files.json is not fatal. It is treated as empty, so every
                            // current file is re-added with the default description, and the old
                            // text is replaced when the rewrite below runs, which happens if the
                            // folder holds at least one file.
                            Console.Error.WriteLine($"Warning: files.json for '{relativeFolderPathForMessage}' is corrupt. Will be rebuilt. Error: {jsonEx.Message}");
                            currentJsonData = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        }
                    }
                }

                // Only top-level files count; subfolders are ignored. files.json is excluded so it
                // never gets an entry describing itself.
                var actualFilesInDirectory = new DirectoryInfo(fullFolderPath).GetFiles().Select(f => f.Name).Where(name => !name.Equals("files.json", StringComparison.OrdinalIgnoreCase)).ToHashSet(StringComparer.OrdinalIgnoreCase);
                // Removals and additions go into this copy while the loop walks a snapshot of the
                // original keys.
                var syncedJsonData = new Dictionary<string, string>(currentJsonData, StringComparer.OrdinalIgnoreCase);

                // Suppose the JSON lists a.txt and b.txt and the folder holds b.txt and c.txt.
                // Then a.txt is removed (filesRemoved 1), c.txt is added with the default
                // (filesAdded 1) and b.txt keeps its description.
                foreach (var jsonFileName in currentJsonData.Keys.ToList())
                {
                    if (!actualFilesInDirectory.Contains(jsonFileName))
                    {
                        syncedJsonData.Remove(jsonFileName);
                        filesRemoved++;
                    }
                }

                foreach (var actualFileName in actualFilesInDirectory)
                {
                    // ContainsKey ignores case, so a file whose entry differs only in case keeps
                    // both its stored description and the stored spelling of its key.
                    if (!syncedJsonData.ContainsKey(actualFileName))
                    {
                        syncedJsonData[actualFileName] = DEFAULT_FILE_DESCRIPTION;
                        filesAdded++;
                    }
                }

                // files.json is written only when something changed, so syncing a folder that
                // already matches leaves it untouched. An empty folder with no files.json gets
                // none, which GetFilesInFolderInformation reports as "{}".
                if (filesAdded > 0 || filesRemoved > 0)
                {
                    var options = new JsonSerializerOptions { WriteIndented = true };
                    string newJsonContent = JsonSerializer.Serialize(syncedJsonData, options);
                    await File.WriteAllTextAsync(filesJsonPath, newJsonContent, Encoding.UTF8).ConfigureAwait(false);
                }
                // The counts appear both in the message and as a nested Data object.
                // GetFilesInFolderInformation only inspects IsSuccess and ErrorCode from this
                // envelope.
                return SerializeResult(true, $"Synchronization complete for '{relativeFolderPathForMessage}'. Files added: {filesAdded}, Files removed: {filesRemoved}.",
                                     new { FilesAdded = filesAdded, FilesRemoved = filesRemoved });
            }
            catch (Exception ex)
            {
                return SerializeResult(false, $"Error during synchronization of '{relativeFolderPathForMessage}': {ex.Message}", null, "SyncError");
            }
            finally
            {
                // Runs on every way out, including the error return from the catch.
                fileLock.Release();
            }
        }

        // --- File and Folder Read/Write/Create Operations ---

        [Function]
        [Description("Reads a text file from the designated INPUT folder using a relative path. Returns a JSON string with IsSuccess, Message, and Data (file content) or ErrorCode.")]
        public async Task<string> ReadTextFileFromInput(
            [Description("Relative path to the file within the INPUT folder (e.g., 'data/my_input.txt')")] string relativePath)
        {
            // Reads the whole file as UTF-8 and returns its text as the Data string. None of this
            // class's methods write to the input root; it is only read, listed or tested for
            // existence. ArgumentException is caught first, so refusals from GetFullPath and any
            // ArgumentException from the file APIs share the code ArgumentError.
            // FileNotFoundException and other IOExceptions become IOError.
            try
            {
                string fullPath = GetFullPath(InputRootFolder, relativePath);
                if (!File.Exists(fullPath))
                {
                    // The message includes the resolved full path, so the caller can see where the
                    // root actually points.
                    return SerializeResult(false, $"File not found in input folder at path: '{fullPath}'. Ensure relative path '{relativePath}' is correct.", null, "FileNotFound");
                }
                string content = await File.ReadAllTextAsync(fullPath, Encoding.UTF8).ConfigureAwait(false);
                return SerializeResult(true, $"File '{relativePath}' read successfully from input folder.", content);
            }
            catch (ArgumentException aEx) { return SerializeResult(false, $"Invalid path: {aEx.Message}", null, "ArgumentError"); }
            catch (SecurityException sEx) { return SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError"); }
            catch (IOException ioEx) { return SerializeResult(false, $"IO error reading file from input: {ioEx.Message}", null, "IOError"); }
            catch (UnauthorizedAccessException uaEx) { return SerializeResult(false, $"Unauthorized access to file in input: {uaEx.Message}", null, "UnauthorizedAccess"); }
            catch (Exception ex) { return SerializeResult(false, $"Unexpected error reading from input: {ex.Message}", null, "UnexpectedError"); }
        }

        /// <summary>
        /// Same flow as ReadTextFileFromInput but against the output root, so metadata files such
        /// as info.json or a folder's files.json can also be read here as plain text.
        /// </summary>
        [Function]
        [Description("Reads a text file from the designated OUTPUT folder using a relative path. Returns a JSON string with IsSuccess, Message, and Data (file content) or ErrorCode.")]
        public async Task<string> ReadTextFileFromOutput(
            [Description("Relative path to the file within the OUTPUT folder (e.g., 'results/output.log')")] string relativePath)
        {
            try
            {
                string fullPath = GetFullPath(OutputRootFolder, relativePath);
                if (!File.Exists(fullPath))
                {
                    return SerializeResult(false, $"File not found in output folder at path: '{fullPath}'. Ensure relative path '{relativePath}' is correct.", null, "FileNotFound");
                }
                string content = await File.ReadAllTextAsync(fullPath, Encoding.UTF8).ConfigureAwait(false);
                return SerializeResult(true, $"File '{relativePath}' read successfully from output folder.", content);
            }
            catch (ArgumentException aEx) { return SerializeResult(false, $"Invalid path: {aEx.Message}", null, "ArgumentError"); }
            catch (SecurityException sEx) { return SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError"); }
            catch (IOException ioEx) { return SerializeResult(false, $"IO error reading file from output: {ioEx.Message}", null, "IOError"); }
            catch (UnauthorizedAccessException uaEx) { return SerializeResult(false, $"Unauthorized access to file in output: {uaEx.Message}", null, "UnauthorizedAccess"); }
            catch (Exception ex) { return SerializeResult(false, $"Unexpected error reading from output: {ex.Message}", null, "UnexpectedError"); }
        }

        /// <summary>
        /// Writes or overwrites a file under the output root, then records its description in the
        /// files.json of the directory it lands in. The content is written before the metadata, so
        /// if the files.json update throws, the content is already on disk while the envelope
        /// reports an error. A file at the root, e.g. "report.txt", gets its entry in the root's
        /// own files.json.
        /// </summary>
        [Function]
        [Description("Writes text content to a file in the designated OUTPUT folder. Overwrites if the file exists. Creates parent directories if needed. Description is saved to files.json. Returns a JSON string with IsSuccess, Message, or ErrorCode.")]
        public async Task<string> WriteTextFile(
            [Description("Relative path for the file within the OUTPUT folder (e.g., 'reports/report.txt')")] string relativeFileName,
            [Description("Content to write")] string content,
            [Description("Description for the file (will be saved in files.json)")] string fileDescription)
        {
            // Checked before the try. Empty content is accepted and produces an empty file.
            if (content == null)
                return SerializeResult(false, "Content to write cannot be null.", null, "ArgumentError_NullContent");

            try
            {
                string fullPath = GetFullPath(OutputRootFolder, relativeFileName);
                string directoryPath = Path.GetDirectoryName(fullPath);

                if (string.IsNullOrEmpty(directoryPath))
                {
                    return SerializeResult(false, $"Could not determine directory for file '{relativeFileName}'.", null, "PathError");
                }

                // CreateDirectory makes every missing level, e.g. "reports/monthly/a.txt" creates
                // both reports and reports/monthly. Those folders get no info.json entry.
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                // A read-only target is refused with FileReadOnly instead of letting the write
                // throw.
                if (File.Exists(fullPath) && File.GetAttributes(fullPath).HasFlag(FileAttributes.ReadOnly))
                {
                    return SerializeResult(false, "File exists and is read-only at '" + fullPath + "'. Cannot overwrite.", null, "FileReadOnly");
                }

                // The description key is the bare file name, the same form the sync reads from the
                // directory. The directory path is the same string the lock key is built from in
                // the helper.
                await File.WriteAllTextAsync(fullPath, content, Encoding.UTF8).ConfigureAwait(false);
                // UpdateFilesJsonAsync already uses per-file locking
                await UpdateFilesJsonAsync(
                    directoryPath,
                    Path.GetFileName(fullPath),
                    string.IsNullOrWhiteSpace(fileDescription) ? DEFAULT_FILE_DESCRIPTION : fileDescription
                );

                return SerializeResult(true, $"File '{relativeFileName}' saved successfully to '{fullPath}'. Description updated in files.json.");
            }
            catch (ArgumentException aEx) { return SerializeResult(false, $"Invalid path: {aEx.Message}", null, "ArgumentError"); }
            catch (SecurityException sEx) { return SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError"); }
            catch (IOException ioEx) { return SerializeResult(false, $"IO error saving file: {ioEx.Message}", null, "IOError"); }
            catch (UnauthorizedAccessException uaEx) { return SerializeResult(false, $"Unauthorized access to save file: {uaEx.Message}", null, "UnauthorizedAccess"); }
            catch (Exception ex) { return SerializeResult(false, $"Unexpected error saving file: {ex.Message}", null, "UnexpectedError"); }
        }

        /// <summary>
        /// Creates the folder and any missing parents or, if the folder already exists, keeps it
        /// and only overwrites its description. The info.json key is the caller's text with
        /// backslashes turned into slashes and trailing slashes removed, e.g. "new_data\images\"
        /// becomes "new_data/images". Only this leaf gets an entry; parents created on the way get
        /// none.
        /// </summary>
        [Function]
        [Description("Creates a folder in the OUTPUT folder. Creates parent directories if needed. Description is saved to info.json. Returns a JSON string with IsSuccess, Message, or ErrorCode.")]
        public async Task<string> CreateFolder(
            [Description("Relative path for the folder within the OUTPUT folder (e.g., 'new_data/images')")] string relativeFolderPath,
            [Description("Description for the folder (will be saved in info.json)")] string description)
        {
            try
            {
                string fullPath = GetFullPath(OutputRootFolder, relativeFolderPath);
                // This is the same relative, slash-separated form that DeleteFolder,
                // RenameFileOrFolder and MoveFileOrFolder build when they look entries up, so keys
                // from all four line up.
                string normalizedRelativePath = relativeFolderPath.Replace('\\', '/').TrimEnd('/');

                if (Directory.Exists(fullPath))
                {
                    // Even if folder exists, update info.json with description
                    await UpdateInfoJsonAsync(normalizedRelativePath, string.IsNullOrWhiteSpace(description) ? DEFAULT_FOLDER_DESCRIPTION : description);
                    return SerializeResult(true, $"Folder already exists at '{fullPath}'. Description updated in info.json.");
                }

                Directory.CreateDirectory(fullPath);
                // UpdateInfoJsonAsync lets a JsonException from a corrupt info.json escape. The
                // catch list below turns that into JsonError, even though the folder already
                // exists by then.
                await UpdateInfoJsonAsync(normalizedRelativePath, string.IsNullOrWhiteSpace(description) ? DEFAULT_FOLDER_DESCRIPTION : description);

                return SerializeResult(true, $"Folder created successfully at '{fullPath}' and description saved to info.json.");
            }
            catch (ArgumentException aEx) { return SerializeResult(false, $"Invalid path: {aEx.Message}", null, "ArgumentError"); }
            catch (SecurityException sEx) { return SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError"); }
            catch (IOException ioEx) { return SerializeResult(false, $"IO error creating folder: {ioEx.Message}", null, "IOError"); }
            catch (UnauthorizedAccessException uaEx) { return SerializeResult(false, $"Unauthorized access to create folder: {uaEx.Message}", null, "UnauthorizedAccess"); }
            catch (JsonException jsonEx) { return SerializeResult(false, $"Error updating info.json: {jsonEx.Message}", null, "JsonError"); }
            catch (Exception ex) { return SerializeResult(false, $"Unexpected error creating folder: {ex.Message}", null, "UnexpectedError"); }
        }

        /// <summary>
        /// Holds InfoJsonLock for the whole read, so it never sees a half-written info.json from
        /// the helpers below. Returns the file's text as the Data string, or "{}" when the file
        /// doesn't exist yet.
        /// </summary>
        [Function]
        [Description("Retrieves descriptions of folders within the OUTPUT folder from info.json. Returns JSON string with IsSuccess, Message, Data (info.json content) or ErrorCode.")]
        public async Task<string> GetFolderInformation()
        {
            // The wait comes before the try, so the Release in finally matches an acquired lock.
            await InfoJsonLock.WaitAsync().ConfigureAwait(false);
            try
            {
                if (!File.Exists(InfoJsonPath))
                {
                    // A missing file is a success with an empty object, not an error.
                    return SerializeResult(true, "info.json file not found. No folder information available yet.", "{}");
                }

                string content = await File.ReadAllTextAsync(InfoJsonPath, Encoding.UTF8).ConfigureAwait(false);
                try
                {
                    // Attempt to deserialize to ensure it's valid JSON, then return the raw content
                    JsonSerializer.Deserialize<Dictionary<string, string>>(content);
                    // The parse result is discarded. Parsing only proves the text is a map from
                    // strings to strings before the raw text is returned.
                    return SerializeResult(true, "info.json content retrieved successfully.", content);
                }
                catch (JsonException jsonEx)
                {
                    // Invalid content is still returned as Data, with IsSuccess false, so the
                    // caller can see what is stored.
                    return SerializeResult(false, $"info.json content is invalid JSON: {jsonEx.Message}", content, "JsonError_InvalidContent");
                }
            }
            catch (IOException ioEx) { return SerializeResult(false, $"IO error reading info.json: {ioEx.Message}", null, "IOError"); }
            catch (UnauthorizedAccessException uaEx) { return SerializeResult(false, $"Unauthorized access reading info.json: {uaEx.Message}", null, "UnauthorizedAccess"); }
            catch (Exception ex) { return SerializeResult(false, $"Unexpected error retrieving folder information: {ex.Message}", null, "UnexpectedError"); }
            finally { InfoJsonLock.Release(); }
        }

        /// <summary>
        /// Syncs first, then reads the result, in two separate lock holds.
        /// SyncFolderFilesInformationInternal takes and releases this folder's files.json lock, and
        /// the read below takes it again. A SemaphoreSlim with count 1 can't be entered twice by
        /// the same flow, so the sync can't run while the read holds the lock.
        /// </summary>
        [Function]
        [Description("Retrieves file descriptions from files.json in a specified OUTPUT subfolder. Synchronizes files.json with actual files before returning. Returns JSON string with IsSuccess, Message, Data (files.json content) or ErrorCode.")]
        public async Task<string> GetFilesInFolderInformation(
            [Description("Relative path to the folder within the OUTPUT folder (e.g., 'reports')")] string relativeFolderPath)
        {
            try
            {
                string fullFolderPath = GetFullPath(OutputRootFolder, relativeFolderPath);
                if (!Directory.Exists(fullFolderPath))
                {
                    return SerializeResult(false, $"Folder not found at '{relativeFolderPath}'. Cannot get file information.", null, "DirectoryNotFound");
                }

                // Step 1: Perform the synchronization. This will take its own lock on files.json.
                string syncResultJson = await SyncFolderFilesInformationInternal(fullFolderPath, relativeFolderPath);
                // The sync helper returns an envelope string, so it is parsed back. Values of a
                // Dictionary<string, object> come out as JsonElement, which is why IsSuccess is
                // checked as a JsonElement boolean.
                var syncResult = JsonSerializer.Deserialize<Dictionary<string, object>>(syncResultJson);

                // A null parse, a missing key, a value that isn't a JsonElement or a false value
                // each count as a failed sync.
                if (syncResult == null || !syncResult.TryGetValue("IsSuccess", out var isSuccessObj) || !(isSuccessObj is JsonElement isSuccessElem) || !isSuccessElem.GetBoolean())
                {
                    // A present ErrorCode is a JsonElement whose ToString gives the code text,
                    // e.g. "SyncError". Without one the code falls back to "SyncFailed".
                    string? syncErrorCode = syncResult != null && syncResult.TryGetValue("ErrorCode", out var errorCodeObj) ? errorCodeObj?.ToString() : null;
                    return SerializeResult(false, $"Synchronization failed for '{relativeFolderPath}': {syncResult?["Message"]}", null, syncErrorCode ?? "SyncFailed");
                }

                // Step 2: Read the now-synchronized files.json.
                string filesJsonPath = Path.Combine(fullFolderPath, "files.json");
                // The sync writes files.json only when something changed, so an empty folder that
                // never had one ends up here.
                if (!File.Exists(filesJsonPath))
                {
                    return SerializeResult(true, $"files.json not found in '{relativeFolderPath}' (likely no described files or folder just created).", "{}");
                }
                // Built from the same combined path as in the helpers, so this shares their
                // semaphore for the folder.
                var fileLock = FilesJsonLocks.GetOrAdd(filesJsonPath, _ => new SemaphoreSlim(1, 1));
                await fileLock.WaitAsync().ConfigureAwait(false);
                string filesJsonContent;
                // Only the read happens under the lock. Validation runs after release, on the text
                // already in memory.
                try { filesJsonContent = await File.ReadAllTextAsync(filesJsonPath, Encoding.UTF8).ConfigureAwait(false); }
                finally { fileLock.Release(); }
                try
                {
                    // As in GetFolderInformation, parsing only validates; the raw text becomes
                    // Data.
                    JsonSerializer.Deserialize<Dictionary<string, string>>(filesJsonContent);
                    return SerializeResult(true, $"files.json content retrieved successfully for folder '{relativeFolderPath}' after sync.", filesJsonContent);
                }
                catch (JsonException jsonEx)
                {
                    return SerializeResult(false, $"files.json content in '{relativeFolderPath}' is invalid JSON: {jsonEx.Message}", filesJsonContent, "JsonError_InvalidContent");
                }
            }
            catch (ArgumentException aEx) { return SerializeResult(false, $"Invalid path: {aEx.Message}", null, "ArgumentError"); }
            catch (SecurityException sEx) { return SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError"); }
            catch (IOException ioEx) { return SerializeResult(false, $"IO error: {ioEx.Message}", null, "IOError"); }
            catch (UnauthorizedAccessException uaEx) { return SerializeResult(false, $"Unauthorized access: {uaEx.Message}", null, "UnauthorizedAccess"); }
            catch (Exception ex) { return SerializeResult(false, $"Unexpected error getting file information: {ex.Message}", null, "UnexpectedError"); }
        }

        /// <summary>
        /// Public entry to the same reconciliation GetFilesInFolderInformation runs, returning the
        /// helper's envelope with its FilesAdded and FilesRemoved counts.
        /// </summary>
        [Function]
        [Description("Synchronizes the files.json in a specified OUTPUT subfolder with the actual files in that directory. Adds new files with a default description and removes entries for deleted files. Returns JSON string with IsSuccess, Message or ErrorCode.")]
        public async Task<string> SyncFolderFilesInformation(
            [Description("Relative path to the folder within the OUTPUT folder (e.g., 'reports') to synchronize")] string relativeFolderPath)
        {
            try
            {
                string fullFolderPath = GetFullPath(OutputRootFolder, relativeFolderPath);

                if (!Directory.Exists(fullFolderPath))
                {
                    // Checked here so a missing folder gets its own DirectoryNotFound code rather
                    // than a generic SyncError from enumerating it.
                    return SerializeResult(false, $"Folder not found at '{relativeFolderPath}'. Cannot synchronize.", null, "DirectoryNotFound");
                }

                // This now uses the specialized helper that handles locking.
                return await SyncFolderFilesInformationInternal(fullFolderPath, relativeFolderPath);
            }
            catch (ArgumentException aEx) { return SerializeResult(false, $"Invalid path: {aEx.Message}", null, "ArgumentError"); }
            catch (SecurityException sEx) { return SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError"); }
            catch (IOException ioEx) { return SerializeResult(false, $"IO error: {ioEx.Message}", null, "IOError"); }
            catch (UnauthorizedAccessException uaEx) { return SerializeResult(false, $"Unauthorized access: {uaEx.Message}", null, "UnauthorizedAccess"); }
            catch (Exception ex) { return SerializeResult(false, $"Unexpected error synchronizing file information: {ex.Message}", null, "UnexpectedError"); }
        }

        /// <summary>
        /// Not async: all the work is synchronous and each result is wrapped with Task.FromResult.
        /// Every exception is still caught into an envelope rather than surfacing as a faulted
        /// task. type is compared ignoring case, so "input", "INPUT" and "Input" all pick the input
        /// root.
        /// </summary>
        [Function]
        [Description("Lists files and subfolders within a specified relative path in the INPUT or OUTPUT folder. Type indicates 'Input' or 'Output' root. Returns JSON string with IsSuccess, Message, Data (list of items) or ErrorCode.")]
        public Task<string> ListDirectoryContents(
            [Description("Relative path to the directory (e.g., 'data' or 'reports/monthly')")] string relativePath,
            [Description("Specifies the root folder: 'Input' or 'Output'")] string type)
        {
            try
            {
                string targetRootFolder;
                if ("Input".Equals(type, StringComparison.OrdinalIgnoreCase))
                    targetRootFolder = InputRootFolder;
                else if ("Output".Equals(type, StringComparison.OrdinalIgnoreCase))
                    targetRootFolder = OutputRootFolder;
                else
                    return Task.FromResult(SerializeResult(false, "Invalid type specified. Must be 'Input' or 'Output'.", null, "ArgumentError_InvalidType"));

                // Passing "." lists the chosen root itself.
                string fullPath = GetFullPath(targetRootFolder, relativePath);

                if (!Directory.Exists(fullPath))
                {
                    return Task.FromResult(SerializeResult(false, $"Directory not found at '{relativePath}' in '{type}' folder.", null, "DirectoryNotFound"));
                }

                var di = new DirectoryInfo(fullPath);
                var contents = new List<object>();

                // Folders come first, then files, each group in the order the file system returns
                // them.
                foreach (var dir in di.GetDirectories())
                {
                    // RelativePath is built from the caller's text, not the resolved path, with
                    // backslashes turned into slashes. For example, "data\sub" plus "x.txt" gives
                    // "data/sub/x.txt", a form the other methods accept as input.
                    contents.Add(new { Name = dir.Name, Type = "Folder", RelativePath = Path.Combine(relativePath, dir.Name).Replace('\\', '/') });
                }
                foreach (var file in di.GetFiles())
                {
                    // files.json and info.json are listed here as ordinary files.
                    contents.Add(new { Name = file.Name, Type = "File", RelativePath = Path.Combine(relativePath, file.Name).Replace('\\', '/') });
                }

                return Task.FromResult(SerializeResult(true, $"Contents of '{relativePath}' in '{type}' folder listed successfully.", contents));
            }
            catch (ArgumentException aEx) { return Task.FromResult(SerializeResult(false, $"Invalid path: {aEx.Message}", null, "ArgumentError")); }
            catch (SecurityException sEx) { return Task.FromResult(SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError")); }
            catch (IOException ioEx) { return Task.FromResult(SerializeResult(false, $"IO error listing directory: {ioEx.Message}", null, "IOError")); }
            catch (UnauthorizedAccessException uaEx) { return Task.FromResult(SerializeResult(false, $"Unauthorized access listing directory: {uaEx.Message}", null, "UnauthorizedAccess")); }
            catch (Exception ex) { return Task.FromResult(SerializeResult(false, $"Unexpected error listing directory: {ex.Message}", null, "UnexpectedError")); }
        }

        /// <summary>
        /// Reports true for either a file or a directory. A path outside the root is a
        /// SecurityError envelope rather than false.
        /// </summary>
        [Function]
        [Description("Checks if a file or folder exists at the given relative path in the INPUT or OUTPUT folder. Type indicates 'Input' or 'Output' root. Returns JSON string with IsSuccess, Message, Data (boolean exists) or ErrorCode.")]
        public Task<string> PathExists(
            [Description("Relative path to check (e.g., 'data/my_input.txt' or 'reports')")] string relativePath,
            [Description("Specifies the root folder: 'Input' or 'Output'")] string type)
        {
            try
            {
                string targetRootFolder;
                if ("Input".Equals(type, StringComparison.OrdinalIgnoreCase))
                    targetRootFolder = InputRootFolder;
                else if ("Output".Equals(type, StringComparison.OrdinalIgnoreCase))
                    targetRootFolder = OutputRootFolder;
                else
                    return Task.FromResult(SerializeResult(false, "Invalid type specified. Must be 'Input' or 'Output'.", null, "ArgumentError_InvalidType"));

                string fullPath = GetFullPath(targetRootFolder, relativePath);
                // File.Exists is false for directories and Directory.Exists is false for files, so
                // both checks are needed.
                bool exists = File.Exists(fullPath) || Directory.Exists(fullPath);
                return Task.FromResult(SerializeResult(true, $"Path '{relativePath}' in '{type}' folder existence check complete.", exists));
            }
            catch (ArgumentException aEx) { return Task.FromResult(SerializeResult(false, $"Invalid path: {aEx.Message}", null, "ArgumentError")); }
            catch (SecurityException sEx) { return Task.FromResult(SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError")); }
            catch (Exception ex) { return Task.FromResult(SerializeResult(false, $"Unexpected error checking path existence: {ex.Message}", null, "UnexpectedError")); }
        }

        /// <summary>
        /// Handles files only. A folder path gives FileNotFound because File.Exists is false for
        /// directories. The file is deleted first and its entry is then dropped from the parent's
        /// files.json. If that update throws, the file is already gone and the envelope reports the
        /// error.
        /// </summary>
        [Function]
        [Description("Deletes a file from the designated OUTPUT folder. Updates files.json. Returns JSON string with IsSuccess, Message or ErrorCode.")]
        public async Task<string> DeleteFile(
            [Description("Relative path to the file to delete within the OUTPUT folder (e.g., 'reports/report_old.txt')")] string relativeFilePath)
        {
            try
            {
                string fullPath = GetFullPath(OutputRootFolder, relativeFilePath);
                if (!File.Exists(fullPath))
                {
                    return SerializeResult(false, $"File not found at '{relativeFilePath}'. Cannot delete.", null, "FileNotFound");
                }

                // Parent folder and name are taken before deleting; the name is the key looked up
                // in files.json.
                string directoryPath = Path.GetDirectoryName(fullPath);
                string fileName = Path.GetFileName(fullPath);

                File.Delete(fullPath);
                // RemoveFromFileJsonAsync already uses per-file locking
                if (!string.IsNullOrEmpty(directoryPath))
                {
                    // RemoveFromFileJsonAsync looks the name up in a dictionary with the default
                    // comparer, so it matches only a key stored with the same case.
                    await RemoveFromFileJsonAsync(directoryPath, fileName);
                }

                return SerializeResult(true, $"File '{relativeFilePath}' deleted successfully and files.json updated.");
            }
            catch (ArgumentException aEx) { return SerializeResult(false, $"Invalid path: {aEx.Message}", null, "ArgumentError"); }
            catch (SecurityException sEx) { return SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError"); }
            catch (IOException ioEx) { return SerializeResult(false, $"IO error deleting file: {ioEx.Message}", null, "IOError"); }
            catch (UnauthorizedAccessException uaEx) { return SerializeResult(false, $"Unauthorized access to delete file: {uaEx.Message}", null, "UnauthorizedAccess"); }
            catch (Exception ex) { return SerializeResult(false, $"Unexpected error deleting file: {ex.Message}", null, "UnexpectedError"); }
        }

        /// <summary>
        /// With recursive false, Directory.Delete throws IOException for a non-empty folder,
        /// including one holding only its files.json. The catch below maps that to
        /// IOError_DirectoryNotEmptyOrAccess. A recursive delete removes nested files.json files
        /// together with their folders.
        /// </summary>
        [Function]
        [Description("Deletes a folder (and its contents, including its files.json) from the OUTPUT folder. Updates info.json. Returns JSON string with IsSuccess, Message or ErrorCode.")]
        public async Task<string> DeleteFolder(
            [Description("Relative path to the folder to delete within the OUTPUT folder (e.g., 'old_data/images')")] string relativeFolderPath,
            [Description("If true, deletes non-empty folders recursively. Defaults to false (only empty folders).")] bool recursive = false)
        {
            try
            {
                string fullPath = GetFullPath(OutputRootFolder, relativeFolderPath);
                if (!Directory.Exists(fullPath))
                {
                    return SerializeResult(false, $"Folder not found at '{relativeFolderPath}'. Cannot delete.", null, "DirectoryNotFound");
                }

                Directory.Delete(fullPath, recursive);

                string normalizedRelativePath = relativeFolderPath.Replace('\\', '/').TrimEnd('/');
                // withSubfolders also drops the entries beneath this folder: deleting "data"
                // removes "data" and "data/images" but not "database".
                await RemoveFromInfoJsonAsync(normalizedRelativePath, withSubfolders: true);

                return SerializeResult(true, $"Folder '{relativeFolderPath}' deleted successfully and info.json updated.");
            }
            catch (ArgumentException aEx) { return SerializeResult(false, $"Invalid path: {aEx.Message}", null, "ArgumentError"); }
            catch (SecurityException sEx) { return SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError"); }
            catch (IOException ioEx) { return SerializeResult(false, $"IO error deleting folder (ensure folder is empty or set recursive to true): {ioEx.Message}", null, "IOError_DirectoryNotEmptyOrAccess"); }
            catch (UnauthorizedAccessException uaEx) { return SerializeResult(false, $"Unauthorized access to delete folder: {uaEx.Message}", null, "UnauthorizedAccess"); }
            catch (Exception ex) { return SerializeResult(false, $"Unexpected error deleting folder: {ex.Message}", null, "UnexpectedError"); }
        }

        /// <summary>
        /// Renames in place: the item stays in the same parent, because the name checks below
        /// refuse the platform's directory separators. Metadata is moved in the order read, remove,
        /// write. Reading the description after removing its key would lose it.
        /// </summary>
        [Function]
        [Description("Renames a file or folder within the OUTPUT folder. Updates relevant .json metadata. Returns JSON string with IsSuccess, Message or ErrorCode.")]
        public async Task<string> RenameFileOrFolder(
            [Description("Current relative path of the file or folder (e.g., 'reports/old_name.txt' or 'data/old_folder')")] string oldRelativePath,
            [Description("New name for the file or folder (just the name, not the full path, e.g., 'new_name.txt' or 'new_folder')")] string newName)
        {
            try
            {
                string fullOldPath = GetFullPath(OutputRootFolder, oldRelativePath);
                // Checked after resolving the old path, so a bad old path reports ArgumentError or
                // SecurityError first.
                if (string.IsNullOrWhiteSpace(newName) || newName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || newName.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                {
                    return SerializeResult(false, $"New name '{newName}' is invalid.", null, "ArgumentError_InvalidNewName");
                }
                string parentDirectoryPath = Path.GetDirectoryName(fullOldPath);
                if (parentDirectoryPath == null)
                {
                    return SerializeResult(false, "Cannot determine parent directory of the source.", null, "PathError");
                }

                // Built from the resolved parent and a separator-free name, so the new path stays
                // in the same folder as the old one.
                string fullNewPath = Path.Combine(parentDirectoryPath, newName);

                // Refuses an existing target of either kind rather than overwriting it.
                if (File.Exists(fullNewPath) || Directory.Exists(fullNewPath))
                {
                    return SerializeResult(false, $"Target name '{newName}' already exists at the destination.", null, "RenameError_TargetExists");
                }

                // A path that is neither a file nor a folder takes the file branch, where
                // File.Move throws FileNotFoundException. That is an IOException, so it comes back
                // as IOError.
                bool isDirectory = Directory.Exists(fullOldPath);
                string oldItemName = Path.GetFileName(fullOldPath);
                // An old path "data/old_folder" with new name "new_folder" gives
                // "data/new_folder". An old path at the root gives just the new name.
                string newRelativePath = Path.Combine(Path.GetDirectoryName(oldRelativePath)?.Replace('\\', '/') ?? "", newName).Replace('\\', '/');

                string oldDesc;
                if (isDirectory)
                {
                    // Any files.json inside the folder moves with it, so file descriptions need no
                    // change. Only the folder's own info.json key is moved; keys of its subfolders
                    // keep the old prefix.
                    Directory.Move(fullOldPath, fullNewPath);
                    // Update info.json: copy description if exists, remove old, add new
                    oldDesc = await GetDescriptionFromInfoJsonAsync(oldRelativePath.Replace('\\', '/').TrimEnd('/'));
                    await RemoveFromInfoJsonAsync(oldRelativePath.Replace('\\', '/').TrimEnd('/'));
                    await UpdateInfoJsonAsync(newRelativePath, oldDesc ?? DEFAULT_FOLDER_DESCRIPTION);
                }
                else // It's a file
                {
                    // The parent doesn't change, so the description stays in the same files.json,
                    // under the new name instead of the old one.
                    File.Move(fullOldPath, fullNewPath);
                    // Update files.json in its parent directory: copy description if exists, remove old, add new
                    oldDesc = await GetDescriptionFromFileJsonAsync(parentDirectoryPath, oldItemName);
                    await RemoveFromFileJsonAsync(parentDirectoryPath, oldItemName);
                    await UpdateFilesJsonAsync(parentDirectoryPath, newName, oldDesc ?? DEFAULT_FILE_DESCRIPTION);
                }

                return SerializeResult(true, $"'{oldRelativePath}' successfully renamed to '{newName}'. Metadata updated.");
            }
            catch (ArgumentException aEx) { return SerializeResult(false, $"Invalid path/name: {aEx.Message}", null, "ArgumentError"); }
            catch (SecurityException sEx) { return SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError"); }
            catch (IOException ioEx) { return SerializeResult(false, $"IO error renaming: {ioEx.Message}", null, "IOError"); }
            catch (UnauthorizedAccessException uaEx) { return SerializeResult(false, $"Unauthorized access renaming: {uaEx.Message}", null, "UnauthorizedAccess"); }
            catch (Exception ex) { return SerializeResult(false, $"Unexpected error renaming: {ex.Message}", null, "UnexpectedError"); }
        }

        /// <summary>
        /// Moves a file or folder into a target folder under the output root and keeps the item's
        /// name. Missing target folders are created first, before the same-path and collision
        /// checks, so a created folder remains even when the move is then refused. Metadata follows
        /// the same read, remove, write order as renaming.
        /// </summary>
        [Function]
        [Description("Moves a file or folder within the OUTPUT folder. Updates relevant .json metadata. Returns JSON string with IsSuccess, Message or ErrorCode.")]
        public async Task<string> MoveFileOrFolder(
            [Description("Current relative path of the file or folder (e.g., 'source_folder/item.txt' or 'source_folder')")] string sourceRelativePath,
            [Description("Target relative path for the destination folder (e.g., 'target_folder' or 'target_folder/sub_folder')")] string targetRelativeFolderPath)
        {
            try
            {
                string fullSourcePath = GetFullPath(OutputRootFolder, sourceRelativePath);
                string fullTargetParentFolderPath = GetFullPath(OutputRootFolder, targetRelativeFolderPath);

                if (!Directory.Exists(fullTargetParentFolderPath))
                {
                    Directory.CreateDirectory(fullTargetParentFolderPath);
                }

                string itemName = Path.GetFileName(fullSourcePath);
                // e.g. source "source_folder/item.txt" and target "target_folder" give "<output
                // root>/target_folder/item.txt".
                string fullTargetPath = Path.Combine(fullTargetParentFolderPath, itemName);

                // Moving "a/x.txt" into "a" resolves to the same full path and is refused with
                // MoveError_SamePath.
                if (fullTargetPath.Equals(fullSourcePath, StringComparison.OrdinalIgnoreCase))
                {
                    return SerializeResult(false, "Source and destination paths are the same.", null, "MoveError_SamePath");
                }
                // An existing item at the destination is refused rather than overwritten.
                if (File.Exists(fullTargetPath) || Directory.Exists(fullTargetPath))
                {
                    return SerializeResult(false, $"Target path '{Path.Combine(targetRelativeFolderPath, itemName)}' already exists.", null, "MoveError_TargetExists");
                }

                bool isDirectory = Directory.Exists(fullSourcePath);
                string sourceParentFullPath = Path.GetDirectoryName(fullSourcePath);
                if (sourceParentFullPath == null)
                {
                    return SerializeResult(false, "Cannot determine parent of source.", null, "PathError");
                }

                string oldNormalizedSourcePath = sourceRelativePath.Replace('\\', '/').TrimEnd('/');
                // The new info.json key is the target text plus the item name, e.g.
                // "target_folder" with "images" gives "target_folder/images".
                string newNormalizedDestPath = Path.Combine(targetRelativeFolderPath, itemName).Replace('\\', '/').TrimEnd('/');

                string oldDesc;
                if (isDirectory)
                {
                    // As in renaming, only the folder's own info.json key moves, while the
                    // folder's files.json travels with it on disk.
                    Directory.Move(fullSourcePath, fullTargetPath);
                    // Update info.json: copy description, remove old, add new
                    oldDesc = await GetDescriptionFromInfoJsonAsync(oldNormalizedSourcePath);
                    await RemoveFromInfoJsonAsync(oldNormalizedSourcePath);
                    await UpdateInfoJsonAsync(newNormalizedDestPath, oldDesc ?? DEFAULT_FOLDER_DESCRIPTION);
                }
                else
                {
                    // The description is read from the source parent's files.json and written into
                    // the target folder's files.json, which is created there if it doesn't exist
                    // yet.
                    File.Move(fullSourcePath, fullTargetPath);
                    // Update files.json: copy description, remove from source, add to target
                    oldDesc = await GetDescriptionFromFileJsonAsync(sourceParentFullPath, itemName);
                    await RemoveFromFileJsonAsync(sourceParentFullPath, itemName);
                    await UpdateFilesJsonAsync(fullTargetParentFolderPath, itemName, oldDesc ?? DEFAULT_FILE_DESCRIPTION);
                }

                return SerializeResult(true, $"'{sourceRelativePath}' successfully moved to '{Path.Combine(targetRelativeFolderPath, itemName)}'. Metadata updated.");
            }
            catch (ArgumentException aEx) { return SerializeResult(false, $"Invalid path: {aEx.Message}", null, "ArgumentError"); }
            catch (SecurityException sEx) { return SerializeResult(false, $"Security violation: {sEx.Message}", null, "SecurityError"); }
            catch (IOException ioEx) { return SerializeResult(false, $"IO error moving: {ioEx.Message}", null, "IOError"); }
            catch (UnauthorizedAccessException uaEx) { return SerializeResult(false, $"Unauthorized access moving: {uaEx.Message}", null, "UnauthorizedAccess"); }
            catch (Exception ex) { return SerializeResult(false, $"Unexpected error moving: {ex.Message}", null, "UnexpectedError"); }
        }

        // --- Private Helper Methods for JSON Metadata Management (with thread safety) ---
        private async Task UpdateInfoJsonAsync(string normalizedRelativePath, string description)
        {
            // Read-modify-write of the whole info.json under InfoJsonLock. It loads the current
            // map (a missing or blank file means empty), sets one key and rewrites the file
            // indented. JsonException is not handled here, so a corrupt info.json makes this throw
            // before anything is written.
            await InfoJsonLock.WaitAsync().ConfigureAwait(false);
            try
            {
                var folderData = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (File.Exists(InfoJsonPath))
                {
                    string jsonContent = await File.ReadAllTextAsync(InfoJsonPath, Encoding.UTF8).ConfigureAwait(false);
                    if (!string.IsNullOrWhiteSpace(jsonContent))
                    {
                        var existing = JsonSerializer.Deserialize<Dictionary<string, string>>(jsonContent);
                        if (existing != null)
                        {
                            // Copied into a case-insensitive map, so "Data/Images" overwrites an
                            // existing "data/images" entry and keeps the stored key spelling
                            // instead of adding a second entry.
                            folderData = new Dictionary<string, string>(existing, StringComparer.OrdinalIgnoreCase);
                        }
                    }
                }

                // Trimmed again, so a key never ends in a slash even when the caller passes one.
                folderData[normalizedRelativePath.TrimEnd('/')] = description;

                var options = new JsonSerializerOptions { WriteIndented = true };
                string updatedJson = JsonSerializer.Serialize(folderData, options);
                // Written while the lock is still held, so no other helper can read a partly
                // written file.
                await File.WriteAllTextAsync(InfoJsonPath, updatedJson, Encoding.UTF8).ConfigureAwait(false);
            }
            finally
            {
                InfoJsonLock.Release();
            }
        }

        /// <summary>
        /// Returns null for a missing or blank file, for content that fails to parse, for any read
        /// error and for an unknown key. Callers turn null into the default folder description.
        /// </summary>
        private async Task<string?> GetDescriptionFromInfoJsonAsync(string normalizedRelativePath)
        {
            await InfoJsonLock.WaitAsync().ConfigureAwait(false);
            try
            {
                if (!File.Exists(InfoJsonPath)) return null;
                string jsonContent = await File.ReadAllTextAsync(InfoJsonPath, Encoding.UTF8).ConfigureAwait(false);
                if (string.IsNullOrWhiteSpace(jsonContent)) return null;

                var folderData = JsonSerializer.Deserialize<Dictionary<string, string>>(jsonContent, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                // The lookup uses the deserialized dictionary's default comparer, so the key must
                // match the stored one's case exactly.
                return folderData != null && folderData.TryGetValue(normalizedRelativePath.TrimEnd('/'), out var desc) ? desc : null;
            }
            catch { return null; } // Catch parsing or file access errors
            finally { InfoJsonLock.Release(); }
        }

        /// <summary>
        /// Removes one key, or with withSubfolders also every key beneath it, and rewrites
        /// info.json only when something was removed. Errors are written to standard error and
        /// rethrown, so the public caller's catch list reports them.
        /// </summary>
        private async Task RemoveFromInfoJsonAsync(string normalizedRelativePath, bool withSubfolders = false)
        {
            await InfoJsonLock.WaitAsync().ConfigureAwait(false);
            try
            {
                if (!File.Exists(InfoJsonPath)) return;
                string jsonContent = await File.ReadAllTextAsync(InfoJsonPath, Encoding.UTF8).ConfigureAwait(false);
                if (string.IsNullOrWhiteSpace(jsonContent)) return;

                var folderData = JsonSerializer.Deserialize<Dictionary<string, string>>(jsonContent, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                // With the trailing slash trimmed, the subfolder prefix below is exactly "data/"
                // for "data/", so the folder's siblings never match.
                string folderKey = normalizedRelativePath.TrimEnd('/');
                // withSubfolders (a deleted folder) removes its subfolders' entries too.
                var removedKeys = folderData?.Keys.Where(key => key == folderKey || withSubfolders && key.StartsWith(folderKey + "/", StringComparison.Ordinal)).ToList() ?? [];
                // The keys were collected into a list first because a dictionary can't be modified
                // while its Keys are being enumerated. folderData is non-null whenever this list
                // is non-empty.
                removedKeys.ForEach(key => folderData!.Remove(key));
                if (folderData != null && removedKeys.Count > 0)
                {
                    var options = new JsonSerializerOptions { WriteIndented = true };
                    string updatedJson = JsonSerializer.Serialize(folderData, options);
                    await File.WriteAllTextAsync(InfoJsonPath, updatedJson, Encoding.UTF8).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"Error removing from info.json: {ex.Message}");
                throw;
            }
            finally { InfoJsonLock.Release(); }
        }

        /// <summary>
        /// Works like UpdateInfoJsonAsync, but for one folder's files.json and tolerant of corrupt
        /// content: a file that fails to parse is replaced by one holding only this entry. Other
        /// failures are written to standard error and rethrown.
        /// </summary>
        private async Task UpdateFilesJsonAsync(string directoryFullPath, string fileName, string description)
        {
            string filesJsonPath = Path.Combine(directoryFullPath, "files.json");
            // The lock key is the combined path, compared ignoring case. WriteTextFile, renaming,
            // moving and syncing therefore all queue on the same semaphore for a folder.
            var fileLock = FilesJsonLocks.GetOrAdd(filesJsonPath, _ => new SemaphoreSlim(1, 1));
            await fileLock.WaitAsync().ConfigureAwait(false);
            try
            {
                var fileData = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (File.Exists(filesJsonPath))
                {
                    string jsonContent = await File.ReadAllTextAsync(filesJsonPath, Encoding.UTF8).ConfigureAwait(false);
                    if (!string.IsNullOrWhiteSpace(jsonContent))
                    {
                        try
                        {
                            var existing = JsonSerializer.Deserialize<Dictionary<string, string>>(jsonContent);
                            if (existing != null)
                            {
                                fileData = new Dictionary<string, string>(existing, StringComparer.OrdinalIgnoreCase);
                            }
                        }
                        catch (JsonException jsonEx)
                        {
                            Console.Error.WriteLine($"Error parsing existing files.json at '{filesJsonPath}': {jsonEx.Message}. Will overwrite/add new data.");
                            fileData = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        }
                    }
                }

                // Sets or overwrites this file's description; all other entries are kept as read.
                fileData[fileName] = description;

                var options = new JsonSerializerOptions { WriteIndented = true };
                string updatedJson = JsonSerializer.Serialize(fileData, options);
                await File.WriteAllTextAsync(filesJsonPath, updatedJson, Encoding.UTF8).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"Error updating files.json at '{filesJsonPath}': {ex.Message}");
                throw;
            }
            finally
            {
                fileLock.Release();
            }
        }

        /// <summary>
        /// Follows the same null-on-any-failure contract as the info.json reader, for one file name
        /// in one folder's files.json.
        /// </summary>
        private async Task<string?> GetDescriptionFromFileJsonAsync(string directoryFullPath, string fileName)
        {
            string filesJsonPath = Path.Combine(directoryFullPath, "files.json");
            var fileLock = FilesJsonLocks.GetOrAdd(filesJsonPath, _ => new SemaphoreSlim(1, 1));
            await fileLock.WaitAsync().ConfigureAwait(false);
            try
            {
                if (!File.Exists(filesJsonPath)) return null;
                string jsonContent = await File.ReadAllTextAsync(filesJsonPath, Encoding.UTF8).ConfigureAwait(false);
                if (string.IsNullOrWhiteSpace(jsonContent)) return null;

                var fileData = JsonSerializer.Deserialize<Dictionary<string, string>>(jsonContent, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                // The name must match the stored key's case, because this dictionary uses the
                // default comparer.
                return fileData != null && fileData.TryGetValue(fileName, out var desc) ? desc : null;
            }
            catch { return null; }
            finally { fileLock.Release(); }
        }

        /// <summary>
        /// A missing or blank files.json is a no-op, and an absent name makes Remove return false,
        /// so nothing is rewritten. Unlike the writer above, a parse failure is not absorbed: it is
        /// logged and rethrown.
        /// </summary>
        private async Task RemoveFromFileJsonAsync(string directoryFullPath, string fileName)
        {
            string filesJsonPath = Path.Combine(directoryFullPath, "files.json");
            var fileLock = FilesJsonLocks.GetOrAdd(filesJsonPath, _ => new SemaphoreSlim(1, 1));
            await fileLock.WaitAsync().ConfigureAwait(false);
            try
            {
                if (!File.Exists(filesJsonPath)) return;
                string jsonContent = await File.ReadAllTextAsync(filesJsonPath, Encoding.UTF8).ConfigureAwait(false);
                if (string.IsNullOrWhiteSpace(jsonContent)) return;

                var fileData = JsonSerializer.Deserialize<Dictionary<string, string>>(jsonContent, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                // Only a successful removal leads to a rewrite, under the same lock as the read.
                if (fileData != null && fileData.Remove(fileName))
                {
                    var options = new JsonSerializerOptions { WriteIndented = true };
                    string updatedJson = JsonSerializer.Serialize(fileData, options);
                    await File.WriteAllTextAsync(filesJsonPath, updatedJson, Encoding.UTF8).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"Error removing from files.json at '{filesJsonPath}': {ex.Message}");
                throw;
            }
            finally
            {
                fileLock.Release();
            }
        }
    }
}

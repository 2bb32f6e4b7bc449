/*
 * Writes caller-tagged log lines to a single UTF-8 file through NLog, but only after Initialize
 * has been called with true. Initialize stores that flag and installs one configuration whose rule
 * sends every level from every logger to the file target. Each level method then checks the flag
 * and whether NLog has the level enabled. It prefixes the message with the calling file, member
 * and line that the compiler fills in, and passes the result to the shared logger. Until
 * Initialize(true) runs, every method, Shutdown included, returns without doing anything.
 */
using ValteTor.Core;
using NLog;
using NLog.Config;
using NLog.Targets;
using System.Text;

namespace ValteTor.Service;

public static class LogHandler
{
    /// <summary>
    /// Defaults to false, so every call made before Initialize, or after Initialize(false), is
    /// dropped.
    /// </summary>
    private static bool IsInternal { get; set; }
	/// <summary>
	/// One named logger shared by all methods; it picks up the configuration assigned in
	/// Initialize.
	/// </summary>
	private static readonly NLog.Logger Logger = NLog.LogManager.GetLogger("AppLogger");

	public static void Initialize(bool isInternal)
	{
		IsInternal = isInternal;

		var config = new LoggingConfiguration();

        var fileTarget = new FileTarget("logfile")
        {
            FileName = ValteTor.Core.FolderFileProvider.Instance.LogFilePath,
            Encoding = Encoding.UTF8
        };

        config.AddTarget(fileTarget);
		// The "*" pattern matches every logger name, and every level from Trace to Fatal goes to
		// the file.
		config.AddRuleForAllLevels(fileTarget, "*");

		// Assigning the configuration makes it active for all loggers, including the static one
		// created before this call; calling Initialize again replaces the whole configuration.
		LogManager.Configuration = config;
	}

	public static void Trace(string message,
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
	{
		// The flag is checked first so nothing is formatted or sent when logging is off.
		if (!IsInternal) return;

		// Returning here avoids building the tagged string when the level is disabled.
		if (!Logger.IsTraceEnabled) return;

		var log = $"[{Path.GetFileNameWithoutExtension(sourceFilePath)}.{memberName}:{sourceLineNumber}] {message}";
		Logger!.Trace(log);
	}

	public static void Debug(string message,
		[System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
		[System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
		[System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
	{
		if (!IsInternal) return;

		if (!Logger.IsDebugEnabled) return;

        var log = $"[{Path.GetFileNameWithoutExtension(sourceFilePath)}.{memberName}:{sourceLineNumber}] {message}";
		Logger!.Debug(log);
	}

	public static void Info(string message,
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
	{
		if (!IsInternal) return;

		if (!Logger.IsInfoEnabled) return;

		var log = $"[{Path.GetFileNameWithoutExtension(sourceFilePath)}.{memberName}:{sourceLineNumber}] {message}";
		Logger.Info(log);
	}

	public static void Warn(string message,
		[System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
		[System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
		[System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
	{
		if (!IsInternal) return;

		if (!Logger.IsWarnEnabled) return;

		var log = $"[{Path.GetFileNameWithoutExtension(sourceFilePath)}.{memberName}:{sourceLineNumber}] {message}";
		Logger.Warn(log);
	}

	public static void Error(Exception exception, string message,
		[System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
		[System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
		[System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
    {
		if (!IsInternal) return;

        if (!Logger.IsErrorEnabled) return;

        var log = $"[{Path.GetFileNameWithoutExtension(sourceFilePath)}.{memberName}:{sourceLineNumber}] {message}";
		if (exception is not null) Logger.Error(exception, log);
	}

    public static void Error(string message,
		[System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
		[System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
		[System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
    {
		if (!IsInternal) return;

		if (!Logger.IsErrorEnabled) return;

		var log = $"[{Path.GetFileNameWithoutExtension(sourceFilePath)}.{memberName}:{sourceLineNumber}] {message}";
		Logger.Error(log);
	}

	public static void Fatal(Exception exception, string message,
		[System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
		[System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
		[System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
	{
		if (!IsInternal) return;

		if (!Logger.IsFatalEnabled) return;

		var log = $"[{Path.GetFileNameWithoutExtension(sourceFilePath)}.{memberName}:{sourceLineNumber}] {message}";
		// The exception goes to NLog as its own argument so it is recorded alongside the tagged
		// message.
		Logger.Fatal(exception, log);
	}

    public static void Fatal(string message,
        [System.Runtime.CompilerServices.CallerMemberName] string memberName = "",
        [System.Runtime.CompilerServices.CallerFilePath] string sourceFilePath = "",
        [System.Runtime.CompilerServices.CallerLineNumber] int sourceLineNumber = 0)
    {
        if (!IsInternal) return;

        if (!Logger.IsFatalEnabled) return;

        var log = $"[{Path.GetFileNameWithoutExtension(sourceFilePath)}.{memberName}:{sourceLineNumber}] {message}";
        Logger.Fatal(log);
    }

    public static void Shutdown()
    {
        if (!IsInternal) return;

		// Flushes and closes the file target; it is skipped when logging was never enabled, so it
		// pairs with Initialize(true).
		LogManager.Shutdown();
    }
}

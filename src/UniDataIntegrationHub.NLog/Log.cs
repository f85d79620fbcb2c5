/*
 * Passes the hub's messages to one NLog logger named UniDataIntegrationHub, with one thin wrapper
 * per level.
 */
namespace UniDataIntegrationHub.NLog;

/// <summary>
/// The hub's log, handed on to the NLog package.
/// </summary>
public static class Log
{
    private static readonly global::NLog.Logger logger = global::NLog.LogManager.GetLogger("UniDataIntegrationHub");

    public static void Debug(string message) => logger.Debug(message);

    public static void Info(string message) => logger.Info(message);

    public static void Warn(string message) => logger.Warn(message);

    public static void Warn(Exception exception, string message) => logger.Warn(exception, message);

    /// <summary>
    /// The exception's own Message becomes the log text, so a null exception throws
    /// NullReferenceException before anything is logged.
    /// </summary>
    public static void Error(Exception exception) => logger.Error(exception, exception.Message);
}

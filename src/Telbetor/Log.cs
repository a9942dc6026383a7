/*
 * Adds a fixed SDK prefix to messages and routes them to Unity's console by severity. Verbose and
 * debug messages go to Debug.Log, warnings to LogWarning and errors to LogError.
 */
using UnityEngine;

namespace Telbetor
{
    static class Log
    {

        private static readonly string PREFIX = "TelbetorSDK > ";

        internal static void Verbose(string message)
        {
            LogMessage(message, LogLevel.VERBOSE);
        }

        internal static void Debug(string message)
        {
            LogMessage(message, LogLevel.DEBUG);
        }

        internal static void Warning(string message)
        {
            LogMessage(message, LogLevel.WARNING);
        }

        internal static void Error(string message)
        {
            LogMessage(message, LogLevel.ERROR);
        }

        /// <summary>
        /// All four named levels are written unconditionally; nothing here filters messages by a
        /// minimum level.
        /// </summary>
        private static void LogMessage(string message, LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.VERBOSE:
                case LogLevel.DEBUG:
                    UnityEngine.Debug.Log(PREFIX + message);
                    break;

                case LogLevel.WARNING:
                    UnityEngine.Debug.LogWarning(PREFIX + message);
                    break;

                case LogLevel.ERROR:
                    UnityEngine.Debug.LogError(PREFIX + message);
                    break;

                // Any other LogLevel value, such as an integer cast to the enum, is reported as an
                // error rather than dropped.
                default:
                    UnityEngine.Debug.LogError(PREFIX + "Wtf are you doing Sam ? LogLevel is at an incorrect value.");
                    break;
            }
        }
    }
}

// Stand-in for the maker's framework's logging, errors and string helpers (Fensanix.Foundation,
// Fensanix.Foundation.Diagnostics, Fensanix.Foundation.Utilities).
using System;
using System.IO;
using Fensanix.Foundation.Diagnostics;

namespace Fensanix.Foundation.Diagnostics
{
    public interface ILog
    {
        void Debug(string message, Exception exception);
        void Error(string message, Exception exception);
    }

    public static class LogProvider
    {
        public static ILog GetLogger(Type type)
        {
            return new ConsoleErrorLog(type.Name);
        }

        /// <summary>
        /// Writes each message, with the exception's message, to standard error.
        /// </summary>
        private class ConsoleErrorLog : ILog
        {
            private readonly string m_name;

            public ConsoleErrorLog(string name)
            {
                m_name = name;
            }

            public void Debug(string message, Exception exception)
            {
                Write("DEBUG", message, exception);
            }

            public void Error(string message, Exception exception)
            {
                Write("ERROR", message, exception);
            }

            private void Write(string level, string message, Exception exception)
            {
                Console.Error.WriteLine("{0} {1}: {2}{3}", level, m_name, message, exception == null ? "" : " " + exception.Message);
            }
        }
    }
}

namespace Fensanix.Foundation
{
    public class FensanixException : Exception
    {
        public FensanixException(string message) : base(message) { }
    }

    public static class FensanixErrors
    {
        public static string FileNotFound(ILog log, string filePath)
        {
            string message = string.Format("File not found: {0}", filePath);
            log.Error(message, null);
            return message;
        }
    }
}

namespace Fensanix.Foundation.Utilities
{
    public static class StringHelper
    {
        public static string MakeValidFileName(string fileName)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                fileName = fileName.Replace(c, '_');
            }
            return fileName;
        }
    }
}

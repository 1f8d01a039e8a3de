/*
 * Declares static state for log output: a file path with a private setter, a stream writer, and a
 * count constant of five.
 */
using System.IO;
using UnityEngine;

namespace DRARITEC.Unity
{
    public class LogWriter
    {
        private const int MaxLogfilesCount = 5;
        private static StreamWriter _logFile;

        public LogWriter()
        {

        }

        public static string LogFilePath { get; private set; }


        public static void Initialize()
        {

        }
    }
}

using System;
using System.IO;

namespace solvoVo
{
    public static class LogFile
    {
        public static string PathLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt");

        private static object forLock = new object();

        public static void Add(string message)
        {
            Add(message, 0);
        }

        // kind 1 marks an error line
        public static void Add(string message, int kind)
        {
            try
            {
                lock (forLock)
                {
                    File.AppendAllText(PathLog, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}{3}", DateTime.Now, kind == 1 ? "ERROR " : "", message, Environment.NewLine));
                }
            }
            catch (Exception) { }
        }
    }
}

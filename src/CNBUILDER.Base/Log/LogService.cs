using System;

namespace CNBUILDER.Base.Log
{
    public static class LogService
    {
        /// <summary>
        /// One timestamped line on standard error.
        /// </summary>
        public static void Info(string message)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message);
        }
    }
}

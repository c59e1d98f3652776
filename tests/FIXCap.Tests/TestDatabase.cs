using System;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using System.Windows.Forms;

// The program's classes keep parameters, locks, the dictionary and the log writer in statics.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FIXCap.Tests
{
    static class TestDatabase
    {
        /// <summary>
        /// Makes a fresh database from the shipped FIXCap.sql in a folder of its own and points
        /// DBFile at it. The first ErrorLogger made opens ErrorLogFile for good, so that is named
        /// before anything else is made.
        /// </summary>
        internal static string Create()
        {
            EnvironmentParameters ep = new EnvironmentParameters();
            string folder = Path.Combine(Path.GetTempPath(), "FIXCap.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            if (ep.getParameter("ErrorLogFile") == "")
            {
                ep.setParameter("ErrorLogFile", Path.Combine(folder, "FIXCap.Tests.log"));
            }

            string dbFile = Path.Combine(folder, "FIXCap.db");
            using (SQLiteConnection db = new SQLiteConnection("Data Source=" + dbFile))
            {
                db.Open();
                new SQLiteCommand(File.ReadAllText("FIXCap.sql"), db).ExecuteNonQuery();
            }
            ep.setParameter("DBFile", dbFile);
            ep.loadParametersFromDB();

            return folder;
        }

        internal static string Fix(params string[] fields)
        {
            return String.Join("\u0001", fields) + "\u0001";
        }

        /// <summary>
        /// Handles the window's messages while waiting, as the program's message loop would.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!condition() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return condition();
        }
    }
}

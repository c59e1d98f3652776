/*
 * Starts the application through a fixed sequence. It registers embedded libraries and their
 * resolve handler, then refuses to run twice. It shows a splash screen and seeds environment
 * parameters, including a version number taken from the release string. It then merges in
 * key=value lines from config\connection.ini. Only after a working database connection and a
 * passing license check does it load database parameters, upgrade the schema, run startup tasks
 * and parse the --DeviceName= and --Port= switches. Those switch values are passed to MainForm,
 * whose message loop runs inside the same error handler.
 */
using System;
using System.Windows.Forms;

using System.Data.SQLite;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace FIXCap
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // The three libraries are registered by resource name and file name. The resolve
            // handler must be in place before any type from them is first needed.
            EmbeddedAssembly.Load(@"FIXCap.System.Data.SQLite.dll", @"System.Data.SQLite.dll");
            EmbeddedAssembly.Load(@"FIXCap.PacketDotNet.dll", @"PacketDotNet.dll");
            EmbeddedAssembly.Load(@"FIXCap.SharpPcap.dll", @"SharpPcap.dll");

            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string ProcessName = System.IO.Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.ModuleName);
            int n = 0;

            // The count includes this process, so only a value above 1 means another copy with the
            // same executable name is running.
            foreach (Process p in Process.GetProcessesByName(ProcessName))
            {
                n++;
            }

            if (n > 1)
            {
                MessageBox.Show("You are already running FIXCap.", "FIXCap");
                return;
            }

            // Display splash screen and start loading the application
            frmSplash splash = new frmSplash();
            splash.Show();
            splash.fadeIn();

            string strReleaseDate = "September 2017 (v1.0.0.0)";
            string strApplicationname = "FIXCap";
            int intExeVersionStart = strReleaseDate.IndexOf("(v") + 2;
            int intExeVersionEnd = strReleaseDate.IndexOf(")");
            int intExeVersionLength = intExeVersionEnd - intExeVersionStart;
            string versionNumber = strReleaseDate.Substring(intExeVersionStart, intExeVersionLength).Replace(".", "");

            // Get startup path
            string strStartupPath = System.Windows.Forms.Application.StartupPath;
            // The config file is looked up under the application's startup folder, not the current
            // directory.
            string strConfigFile = strStartupPath + @"\config\connection.ini";

            if (File.Exists(strConfigFile))
            {
                splash.updateText("Found config file");

                //Create ENVIRONMENT PARAMETERS
                splash.updateText("Creating environment parameters");
                EnvironmentParameters ep = new EnvironmentParameters();
                splash.updateText("Created environment parameters");

                // These are set before the file is read. Since a config line is applied only where
                // getParameter returns an empty string, the file cannot replace a value that reads
                // back non-empty.
                ep.setParameter("ApplicationName", strApplicationname);
                ep.setParameter("ExecutableVersion", versionNumber);
                ep.setParameter("ReleaseDate", strReleaseDate);
                ep.setParameter("StartupPath", strStartupPath);
                ep.setParameter("ApplicationUpdateAvailable", "N");
                ep.setParameter("ApplicationUpdated", "N");
                ep.setParameter("LastUserInteraction", "");
                ep.setParameter("CallbacksInitiated", "N");
                ep.setParameter("CydeliaCallbacksActive", "Y");

                // Read config file
                splash.updateText("Reading config file");
                string line;
                StreamReader configFile = null;
                try
                {
                    configFile = new StreamReader(strConfigFile);

                    // line.Substring(0, 1) is only reached after the empty-line test, so it can't
                    // run on an empty string.
                    while ((line = configFile.ReadLine()) != null)
                    {
                        // Skips blank lines, [section] headers, // comments and lines without "=".
                        if (line != "" && line.Substring(0, 1) != "[" && !line.StartsWith("//") && line.Contains("="))
                        {
                            // The key is the text before the first '=' and the value is everything
                            // after it, untrimmed. 'Server=a=b' gives key 'Server' and value
                            // 'a=b'; 'Key = v' gives 'Key ' and ' v'.
                            int myKeyStart = 0;
                            int myKeyIndex = line.IndexOf("=");
                            int myKeyLength = myKeyIndex - myKeyStart;
                            string myKey = line.Substring(myKeyStart, myKeyLength);
                            int myValueStart = myKeyIndex + 1;
                            int myValueEnd = line.Length;
                            int myValueLength = myValueEnd - myValueStart;
                            string myValue = line.Substring(myValueStart, myValueLength);

                            if (ep.getParameter(myKey) == "")
                            {
                                ep.setParameter(myKey, myValue);
                            }
                        }
                    }
                }
                finally
                {
                    // Closes the file whether or not reading throws. A read error is not caught
                    // here and ends Main.
                    if (configFile != null)
                    {
                        configFile.Close();
                    }
                }
                splash.updateText("Finished reading config file");

                ErrorLogger el = new ErrorLogger();
                el.WriteError("Starting FIXCap ...");
                el.WriteError("Release Date: " + strReleaseDate);

                splash.updateText("Checking DB connection");
                // Any exception from here on, including from the main form's message loop, is
                // logged and shown.
                try
                {
                    //Check DB connection
                    DatabaseConnection dbc = new DatabaseConnection();
                    splash.updateText("Creating DB connection");
                    splash.updateText("Connecting to DB");

                    if (dbc.checkConnection())
                    {
                        splash.updateText("Connected to DB");

                        // Load Environment parameters from DB
                        splash.updateText("Loading environment parameters");
                        ep.loadParametersFromDB();

                        // Check license key
                        splash.updateText("Checking license");
                        LicenseCheck lc = new LicenseCheck();
                        // When the license check fails, nothing further runs and Main ends.
                        if (lc.checkLicense(""))
                        {
                            // Check for DB upgrade
                            splash.updateText("Checking DB Version");
                            Upgrader upgrader = new Upgrader();
                            // The schema check runs before the startup tasks, so those tasks see
                            // an upgraded database.
                            upgrader.checkDBVersion();

                            // Run startup scripts
                            splash.updateText("Running Startup Scripts");
                            StartUpTasks suth = new StartUpTasks();
                            suth.runStartUpTasks();

                            // Start main section of the application
                            string cmdDeviceName = "";
                            string cmdPort = "";
                            string args2 = "";

                            // Check the command line parameters
                            try
                            {
                                // The shell splits arguments at spaces, so they are joined back
                                // into one string. {"--DeviceName=Net", "Card", "--Port=9876"}
                                // becomes '--DeviceName=Net Card --Port=9876'.
                                for (int i = 0; i < args.Length; i++)
                                {
                                    args2 = args2 + " " + args[i];
                                }

                                args2 = args2.Trim();
                            }
                            catch { }

                            if (args2 != "")
                            {
                                GlobalFunctions gf = new GlobalFunctions();
                                PacketCapture pc = new PacketCapture();

                                // Get Device name from command line parameters
                                string tmpParm = "--DeviceName=";
                                string tmpEndParm = " --";

                                // When a switch is missing, its value starts and ends at the end of
                                // the arguments, so it is empty.
                                int cmdParmStart = args2.IndexOf(tmpParm) == -1 ? args2.Length : args2.IndexOf(tmpParm) + tmpParm.Length;
                                // A value ends at the next ' --' or at the end of the string. In
                                // the example the device name is 'Net Card' and the port is
                                // '9876'.
                                int cmdParmEnd = args2.IndexOf(tmpEndParm, cmdParmStart);

                                if (cmdParmEnd == -1)
                                {
                                    cmdParmEnd = args2.Length;
                                }

                                int cmdParmLength = cmdParmEnd - cmdParmStart;

                                cmdDeviceName = args2.Substring(cmdParmStart, cmdParmLength);

                                // Get port to monitor from command line parameters
                                tmpParm = "--Port=";
                                tmpEndParm = " --";

                                cmdParmStart = args2.IndexOf(tmpParm) == -1 ? args2.Length : args2.IndexOf(tmpParm) + tmpParm.Length;
                                cmdParmEnd = args2.IndexOf(tmpEndParm, cmdParmStart);

                                if (cmdParmEnd == -1)
                                {
                                    cmdParmEnd = args2.Length;
                                }

                                cmdParmLength = cmdParmEnd - cmdParmStart;

                                cmdPort = args2.Substring(cmdParmStart, cmdParmLength);
                            }

                            // The splash screen is disposed before the main form takes over the
                            // message loop.
                            splash.Dispose();

                            // Without arguments both values are empty strings.
                            Application.Run(new MainForm(cmdDeviceName, cmdPort));
                        }
                    }
                    else
                    {
                        MessageBox.Show("Could not connect to database");
                    }
                }
                catch (Exception ex)
                {
                    el.WriteError(ex.Message);
                    MessageBox.Show(ex.Message, "FIXCap");
                }
            }
            else
            {
                MessageBox.Show("Could not find config file. Looking for: " + strConfigFile);
            }
        }

        /// <summary>
        /// The runtime raises this when it can't find an assembly by normal probing. Whatever
        /// EmbeddedAssembly.Get returns for the name is handed back, and a null result leaves the
        /// load failing.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            return EmbeddedAssembly.Get(args.Name);
        }
    }
}

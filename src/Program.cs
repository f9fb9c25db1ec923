/*
 * Prepares a per-user SQL Server Compact database, checks that it opens, brings its schema up to
 * date, and then starts the main form if no other copy is running. Main first calls
 * buildConString, which finds or copies the database file and sets the shared static conString.
 * checkConnection then opens that string and, on success, sets the shared connected flag and calls
 * databaseUpdates. databaseUpdates tests for two columns with SELECT statements and adds each
 * missing one with ALTER TABLE. A named mutex decides whether any window is shown, and Form1
 * receives the same connection string.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Threading;

namespace Net_Speed_Checker
{
    static class Program
    {
        /// <summary>
        /// Shared by every method here and passed to Form1; it stays null if buildConString throws
        /// before any assignment.
        /// </summary>
        public static string conString;
        /// <summary>
        /// Set only by checkConnection after a successful open, and cleared when a schema change
        /// fails; Main reads it to choose between the form and the error box.
        /// </summary>
        static bool connected;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The order matters because checkConnection and databaseUpdates both read conString,
            // so it must be built first.
            buildConString();
            checkConnection();

            bool mutexIsNew;

            // Because initiallyOwned is true and the name is fixed, mutexIsNew is true only when
            // no other process already has this mutex. The using block keeps it until
            // Application.Run returns.
            using (Mutex mutex = new Mutex(true, "Net Speed Checker", out mutexIsNew))
            {
                if (mutexIsNew)
                {
                    if (connected)
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new Form1(conString));
                    }
                    else
                    {
                        MessageBox.Show("Unable to connect with database. Please try agan by re-installing the application.", "Net Speed Checker", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Application.Exit();
                    }
                }
                else
                {
                    MessageBox.Show("Net Speed Checker is already running...", "Net Speed Checker");
                    Application.Exit();
                }
            }
        }

        public static void buildConString()
        {
            try
            {
                string localApp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string projDir = Path.Combine(localApp, "Net Speed Checker DB");

                // There are three cases. If the folder and file both exist, the file is used. If
                // the folder exists without the file, the template is copied. If the folder is
                // missing, it is created and then the template is copied.
                if (Directory.Exists(projDir))
                {
                    string dbPath = Path.Combine(projDir, "NetSpeedChecker.sdf");
                    if (File.Exists(dbPath))
                    {
                        conString = "DataSource=" + dbPath + ";Password=YOUR_DB_PASSWORD";
                    }
                    else
                    {
                        string exeDir = AppDomain.CurrentDomain.BaseDirectory;
                        // The template is the .sdf file that sits beside the executable.
                        string templatePath = Path.Combine(exeDir, "NetSpeedChecker.sdf");
                        // File.Copy is not told to overwrite, and it runs only when dbPath is
                        // absent, so an existing database is never replaced.
                        File.Copy(templatePath, dbPath);
                        conString = "DataSource=" + dbPath + ";Password=YOUR_DB_PASSWORD";
                    }
                }
                else
                {
                    string dbPath = Path.Combine(projDir, "NetSpeedChecker.sdf");
                    Directory.CreateDirectory(projDir);
                    string exeDir = AppDomain.CurrentDomain.BaseDirectory;
                    string templatePath = Path.Combine(exeDir, "NetSpeedChecker.sdf");
                    File.Copy(templatePath, dbPath);
                    conString = "DataSource=" + dbPath + ";Password=YOUR_DB_PASSWORD";
                }
            }
            catch (Exception e)
            {
                // Any failure here, such as a missing template, leaves conString unset, and the
                // connection check that follows then reports its own error.
                MessageBox.Show("Following error occured while creating/connecting with the database. Please try again by re-installing the application.\n\nError Message:" + e.Message, "Net Speed Checker",MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
        }

        public static void checkConnection()
        {
            connected = false;
            try
            {
                using (SqlCeConnection conn = new SqlCeConnection(conString))
                {
                    conn.Open();
                    // The schema is updated and connected is set only after a successful open and
                    // close.
                    if (conn.State == System.Data.ConnectionState.Open)
                    {
                        conn.Close();
                        connected = true;
                        // databaseUpdates runs inside this try, so any exception it does not catch
                        // itself, for example from its own conn.Open, is reported by the catch
                        // below.
                        databaseUpdates();
                    }
                    else
                    {
                        MessageBox.Show("Unable to connect with database. Please try agan by reinstalling the application.", "Net Speed Checker", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Application.Exit();
                    }
                }

            }
            catch (Exception e)
            {
                MessageBox.Show("Unable to connect with database. Please try agan by re-installing the application.\n\nError Message : " + e.Message, "Net Speed Checker", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
        }

        /// <summary>
        /// Each SELECT is run only to test whether a column exists. Its rows are never read; only
        /// an exception matters.
        /// </summary>
        public static void databaseUpdates()
        {
            using (SqlCeConnection conn = new SqlCeConnection(conString))
            {
                conn.Open();

                using (SqlCeCommand command = new SqlCeCommand("SELECT notifi FROM dataTable", conn))
                {
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (SqlCeException ce)
                    {
                        // A missing column is detected by matching the engine's message text. Any
                        // other SqlCeException is ignored, and the method moves on.
                        if (ce.Message.Contains("The column name is not valid."))
                        {
                            // Adding the column as NOT NULL with DEFAULT (1) gives every existing
                            // row notifi = 1.
                            using (SqlCeCommand alterCommand = new SqlCeCommand("ALTER TABLE dataTable ADD notifi INT DEFAULT (1) NOT NULL", conn))
                            {
                                try
                                {
                                    alterCommand.ExecuteNonQuery();
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show("Unabled to update the database.\n\nError Message: " + e.Message, "Net Speed Checker", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    connected = false;
                                    Application.Exit();
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors that are not SqlCeException are shown, but connected is not
                        // cleared, so startup continues.
                        MessageBox.Show(e.Message);
                    }
                }
            }

            // The second check uses a new connection and runs whatever the first check found.
            using (SqlCeConnection conn = new SqlCeConnection(conString))
            {
                conn.Open();

                using (SqlCeCommand command = new SqlCeCommand("SELECT limit FROM usageTable", conn))
                {
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (SqlCeException ce)
                    {
                        if (ce.Message.Contains("The column name is not valid."))
                        {
                            // Existing rows get limit = 0 through the default.
                            using (SqlCeCommand alterCommand = new SqlCeCommand("ALTER TABLE usageTable ADD limit INT DEFAULT (0) NOT NULL", conn))
                            {
                                try
                                {
                                    alterCommand.ExecuteNonQuery();
                                    // The return leaves the method after the column is added, and
                                    // the using blocks still dispose the command and the
                                    // connection.
                                    return;
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show("Unabled to update the database.\n\nError Message: " + e.Message, "Net Speed Checker", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    connected = false;
                                    Application.Exit();
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message);
                    }
                }
            }
        }
    }
}

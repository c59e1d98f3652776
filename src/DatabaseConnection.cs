/*
 * Wraps access to the SQLite file named by the DBFile parameter, plus one SQL Server read. Each
 * SQLite method opens a fresh connection, runs its statement or statements and closes it, all
 * under one static lock so that calls from any instance or thread run one at a time. Statement
 * errors are written to the ErrorLogger and turned into empty or false results instead of
 * exceptions, while failures to open a connection still reach the caller.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;

namespace FIXCap
{
    class DatabaseConnection
    {
        EnvironmentParameters ep = new EnvironmentParameters();
        ErrorLogger el = new ErrorLogger();
        String DBFile = "";
        /// <summary>
        /// Static, so the lock spans every DatabaseConnection instance, not just this one.
        /// </summary>
        private static Object lockThis = new Object();

        public DatabaseConnection()
        {
            // Read only here, so the DBFile parameter must be set before any instance is created;
            // otherwise the path stays empty.
            DBFile = ep.getParameter("DBFile");
        }

        /// <summary>
        /// Returns true only when the file exists and a connection opens. Either failure is logged
        /// and returns false, with nothing thrown.
        /// </summary>
        public Boolean checkConnection()
        {
            lock (lockThis)
            {
                if (File.Exists(DBFile))
                {
                    try
                    {
                        SQLiteConnection tempConnection = new SQLiteConnection("Data Source=" + DBFile);
                        tempConnection.Open();
                        tempConnection.Close();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        el.WriteError(ex.Message);
                        return false;
                    }
                }
                else
                {
                    el.WriteError("CRITICAL ERROR: Database file (" + DBFile + ") does not exist.");
                    return false;
                }
            }
        }

        public void WriteToDB(String SQL)
        {
            lock (lockThis)
            {
                SQLiteConnection DB = new SQLiteConnection("Data Source=" + DBFile);
                DB.Open();
                SQLiteCommand cmd = new SQLiteCommand(DB);
                cmd.CommandText = SQL;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    el.WriteError("Error in DatabaseConnection: Could not write SQL to DB: " + SQL);
                    el.WriteError("Error in DatabaseConnection: Could not write SQL to DB: " + ex.Message);
                }
                cmd.Dispose();
                DB.Close();
            }
        }

        public void WriteQueriesToDB(ArrayList Queries)
        {
            lock (lockThis)
            {
                SQLiteConnection DB = new SQLiteConnection("Data Source=" + DBFile);
                DB.Open();
                SQLiteCommand cmd = DB.CreateCommand();

                // All queries run inside one transaction. A statement that fails is logged and
                // skipped, and the remaining ones are still committed together.
                SQLiteTransaction sqltrans = DB.BeginTransaction();

                foreach (String SQL in Queries)
                {
                    try
                    {
                        cmd.CommandText = SQL;
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        el.WriteError(ex.Message);
                    }
                }
                sqltrans.Commit();

                cmd.Dispose();
                DB.Close();
            }
        }

        public DataTable ReadFromDB(String SQL)
        {
            lock (lockThis)
            {
                SQLiteConnection DB = new SQLiteConnection("Data Source=" + DBFile);
                DataTable dt = new DataTable();
                // A case-sensitive table makes later string comparisons and filters on its rows
                // distinguish upper and lower case.
                dt.CaseSensitive = true;

                DB.Open();
                SQLiteCommand cmd = new SQLiteCommand(DB);
                cmd.CommandText = SQL;
                try
                {
                    SQLiteDataReader rdr = cmd.ExecuteReader();
                    // If the query fails, the caller still gets a table, empty when execution
                    // fails at once, and the error appears only in the log.
                    dt.Load(rdr);
                    rdr.Close();
                }
                catch (Exception ex)
                {
                    el.WriteError("Error in DatabaseConnection: Could not read from DB for SQL: " + SQL);
                    el.WriteError("Error in DatabaseConnection: " + ex.Message);
                }
                DB.Close();

                return dt;
            }
        }

        public String ReadValueFromDB(String SQL)
        {
            lock (lockThis)
            {
                SQLiteConnection DB = new SQLiteConnection("Data Source=" + DBFile);
                DB.Open();
                SQLiteCommand cmd = new SQLiteCommand(DB);
                cmd.CommandText = SQL;
                Object obj = null;
                try
                {
                    obj = cmd.ExecuteScalar();
                }
                catch
                {
                    el.WriteError("Error in DatabaseConnection: Could not read value from DB for SQL: " + SQL);
                }
                DB.Close();

                // ExecuteScalar yields null when there are no rows, which becomes an empty string
                // here. A database NULL comes back as DBNull, whose ToString is also empty.
                if (obj != null)
                {
                    return obj.ToString();
                }
                return "";
            }
        }

        /// <summary>
        /// Runs the statement for real and reports only whether it raised an error, so a write
        /// statement passed here takes effect.
        /// </summary>
        public Boolean CheckQuery(String SQL)
        {
            lock (lockThis)
            {
                SQLiteConnection DB = new SQLiteConnection("Data Source=" + DBFile);
                DB.Open();
                SQLiteCommand cmd = new SQLiteCommand(DB);
                cmd.CommandText = SQL;
                try
                {
                    cmd.ExecuteScalar();
                    DB.Close();
                    return true;
                }
                catch
                {
                    DB.Close();
                    return false;
                }

            }
        }

        /// <summary>
        /// Not under the lock and not using the SQLite file. DBTrusted "Y" swaps the user id and
        /// password for integrated Windows authentication, and any other value uses the supplied
        /// credentials.
        /// </summary>
        internal DataTable ReadFromSQLDB(string DBServer, string DBDatabase, string DBUsername, string DBPassword, string DBTrusted, string SQL)
        {
            String connString = "server=" + DBServer + ";database=" + DBDatabase + "; user id=" + DBUsername + ";password=" + DBPassword + ";connection timeout=60";
            if (DBTrusted == "Y")
            {
                connString = "server=" + DBServer + ";database=" + DBDatabase + ";trusted_connection=true;connection timeout=60";
            }

            SqlConnection DB = new SqlConnection(connString);

            // Open sits outside the try, so an unreachable server or a bad login throws to the
            // caller, while query errors are only logged.
            DB.Open();
            DataTable dt = new DataTable();
            dt.CaseSensitive = true;
            SqlCommand cmd = new SqlCommand(SQL, DB);
            try
            {
                SqlDataReader rdr = cmd.ExecuteReader();
                dt.Load(rdr);
                rdr.Close();
            }
            catch (Exception ex)
            {
                el.WriteError("Error in DatabaseConnection: Could not read from DB for SQL: " + SQL);
                el.WriteError("Error in DatabaseConnection: " + ex.Message);
            }
            DB.Close();

            return dt;
        }
    }
}

/*
 * Brings the database schema up to version 1000, tracked in the DBVersion row of the Parameter
 * table. The stored value is read and compared with 1000. Below that, the first schema step adds
 * the AutoExecutionMode parameter and the stored version is set to 1000.
 */
using System;

namespace FIXCap
{
    internal class Upgrader
    {
        private DatabaseConnection dbc = new DatabaseConnection();
        EnvironmentParameters ep = new EnvironmentParameters();
        private ErrorLogger el = new ErrorLogger();
        private GlobalFunctions gf = new GlobalFunctions();

        public Upgrader()
        {
        }

        internal void checkDBVersion()
        {
            int myCurrentDBVersion = 0;
            int myCurrentVersion = 0;
            string mySQL = "SELECT Value FROM Parameter WHERE Parameter = 'DBVersion'";

            try
            {
                // If the read or the integer conversion fails, any DBVersion rows are replaced by
                // a single '1000' row. myCurrentVersion stays 0, so the step below still runs in
                // this call.
                myCurrentVersion = Convert.ToInt32(dbc.ReadValueFromDB(mySQL));
            }
            catch
            {
                mySQL = "DELETE FROM Parameter WHERE Parameter = 'DBVersion';";
                mySQL = mySQL + "INSERT INTO Parameter VALUES ('DBVersion','1000');";
                dbc.WriteToDB(mySQL);                
            }

            el.WriteError("Database version is " + myCurrentVersion.ToString() );

            // Latest version of the database schema
            myCurrentDBVersion = 1000;

            // On first run 0 < 1000 applies the step. A database already at 1000 skips it.
            if (myCurrentVersion < myCurrentDBVersion)
            {
                // First database version
                mySQL = "INSERT INTO Parameter VALUES ('AutoExecutionMode', 'N');";
                dbc.WriteToDB(mySQL);

                mySQL = "UPDATE Parameter SET Value = '" + myCurrentDBVersion.ToString() + "' WHERE Parameter = 'DBVersion'";
                dbc.WriteToDB(mySQL);

                myCurrentVersion = myCurrentDBVersion;

                el.WriteError("Database upgraded to " + myCurrentVersion.ToString() + " complete.");
            }
        }
    }
}

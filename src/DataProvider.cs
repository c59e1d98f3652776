/*
 * Builds SQL text for a license update and a display-table read, and passes it to a
 * DatabaseConnection, which opens the SQLite file for each call.
 */
using System;
using System.Data;

namespace FIXCap
{
    class DataProvider
    {
        DatabaseConnection dbc = new DatabaseConnection();
        EnvironmentParameters ep = new EnvironmentParameters();
        ErrorLogger el = new ErrorLogger();
        GlobalFunctions gf = new GlobalFunctions();

        internal void updateLicense(String myLicense)
        {
            // Doubling single quotes keeps a quote in the key from ending the SQL string literal.
            myLicense = myLicense.Replace("'", "''");
            String SQL = "UPDATE Parameter SET VALUE = '" + myLicense + "' WHERE Parameter = 'LicenseKey'";
            dbc.WriteToDB(SQL);
        }

        internal DataTable getFIXMessageDisplay()
        {
            String SQL = "SELECT * FROM FIXMessageDisplay ORDER BY FirstTagValue, SecondTagValue DESC";
            return dbc.ReadFromDB(SQL);
        }
    }
}

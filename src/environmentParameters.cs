/*
 * Keeps name/value settings in one static dictionary shared by all instances, guarded by a static
 * lock for reads and writes, and can fill it from the Parameter table.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace FIXCap
{
    class EnvironmentParameters
    {
        public static Dictionary<String, String> ParametersDictionary = new Dictionary<String, String>();
        private static Object lockThis = new Object();

        public void loadParametersFromDB()
        {
            // DatabaseConnection reads DBFile from this same dictionary, so DBFile must be set
            // with setParameter before this load can find the database.
            DatabaseConnection dbc = new DatabaseConnection();
            DataTable dt = dbc.ReadFromDB("SELECT * FROM Parameter ORDER BY Parameter ASC");

            foreach (DataRow dr in dt.Rows)
            {
                setParameter(dr["Parameter"].ToString(), dr["Value"].ToString());
            }
        }

        public String getParameter(String myParameter)
        {
            lock (lockThis)
            {
                String returnValue = "";
                if (ParametersDictionary.ContainsKey(myParameter))
                {
                    returnValue = ParametersDictionary[myParameter];
                }

                return returnValue;
            }
        }

        public void setParameter(String myParameter, String myValue)
        {
            lock (lockThis)
            {
                // The indexer adds a new name or overwrites an existing one, so rows loaded later
                // replace earlier values.
                ParametersDictionary[myParameter] = myValue;
            }
        }
    }
}

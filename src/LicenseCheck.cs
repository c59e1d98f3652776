using System;

namespace FIXCap
{
    /// <summary>
    /// A licence key is the MD5 of this machine's name joined to the secret key, so a key works
    /// on one machine only.
    /// </summary>
    class LicenseCheck
    {
        EnvironmentParameters ep = new EnvironmentParameters();
        GlobalFunctions gf = new GlobalFunctions();
        DataProvider dp = new DataProvider();

        /// <summary>
        /// An empty key checks the stored LicenseKey parameter; a valid key handed in is stored.
        /// </summary>
        internal Boolean checkLicense(String myLicense)
        {
            String key = @"YOUR_LICENSE_KEY";
            Boolean storedLicense = myLicense == "";

            if (storedLicense)
            {
                myLicense = ep.getParameter("LicenseKey");
            }

            if (myLicense != gf.MD5(Environment.MachineName + "_" + key))
            {
                return false;
            }

            if (!storedLicense)
            {
                dp.updateLicense(myLicense);
            }

            return true;
        }
    }
}

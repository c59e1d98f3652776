/*
 * Posts a random user name, a hash built from it and a fixed key, and the application name and
 * version taken from the parameters to a web endpoint. It then splits the reply on '|' into text,
 * url and active fields.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace FIXCap
{
    class CydeliaMessage
    {
        EnvironmentParameters ep = new EnvironmentParameters();
        GlobalFunctions gf = new GlobalFunctions();
        /// <summary>
        /// Instance field that is never reset, so the attempt limit counts failures across every
        /// call on the same object.
        /// </summary>
        int attempts = 0;

        internal CydeliaMessageDetails getCydeliaMessage()
        {
            try {
                String key = @"YOUR_MESSAGE_KEY";
                String username = gf.RandomString(10);
                String password = gf.MD5(username + "_" + key);
                string Url = "http://www.messages.example/callback/message/index.php";
                using (WebClient client = new WebClient() )
                {
                    client.Proxy = WebRequest.DefaultWebProxy;
                    client.Credentials = CredentialCache.DefaultCredentials;
                    // Both the proxy and the server use the current user's default credentials.
                    client.Proxy.Credentials = CredentialCache.DefaultCredentials;

                    NameValueCollection parameters = new NameValueCollection()
                    {
                        { "username", username },
                        { "password", password },
                        { "Application", ep.getParameter("ApplicationName") },
                        { "Version", ep.getParameter("ExecutableVersion") }
                    };
                    byte[] responsebytes = client.UploadValues(Url, parameters);
                    // A reply "A|B|C" gives text A, url B and active C. A reply with fewer than
                    // three parts throws on indexing and is handled like any other failure.
                    String[] parms = Encoding.UTF8.GetString(responsebytes).Split('|');

                    return new CydeliaMessageDetails()
                    {
                        text = parms[0],
                        url = parms[1],
                        active = parms[2]
                    };
                }
            }
            catch
            {
                // Any failure calls this method again with a new random username, three attempts
                // in all. After that the details stay empty, so no message is shown.
                if (++attempts < 3)
                {
                    return getCydeliaMessage();
                }

                return new CydeliaMessageDetails();
            }
        }

        public class CydeliaMessageDetails
        {
            public String text;
            public String url;
            public String active;
        }
    }
}

// Stand-in for the maker's message server, which can't be had here. CydeliaMessage posts its form
// to the maker's URL through the default proxy; with http_proxy pointing at this program, each
// POST reaches it and is answered with "text|url|active", the three parts that CydeliaMessage
// splits. Usage: dotnet run --project stubs/MessageServer -- PORT
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace MessageServer
{
    class Program
    {
        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            // A proxied request names the maker's host, which a prefix for 127.0.0.1 would refuse,
            // so the prefix takes any host name.
            listener.Prefixes.Add("http://*:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Message server on port " + args[0]);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                String reply = "";

                if (context.Request.HttpMethod == "POST")
                {
                    var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                    reply = "Welcome to " + form["Application"] + " version " + form["Version"] + "|http://www.messages.example/news|Y";
                }

                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}

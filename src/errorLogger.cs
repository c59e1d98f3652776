/*
 * Queues error text from any thread and writes it from one background thread to the file named by
 * the ErrorLogFile parameter. The first instance constructed starts that thread, and later
 * instances only add to the shared queue.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace FIXCap
{
    class ErrorLogger
    {
        private static Object lockThis = new Object();
        static ConcurrentQueue<string> MessageQueue = new ConcurrentQueue<string>();
        static ConcurrentQueue<string> FIXMessages = new ConcurrentQueue<string>();

        EnvironmentParameters ep = new EnvironmentParameters();

        static Boolean WritingErrorLogFile = false;
        static String ErrorLogFile = "";

        static Boolean WritingFIXLogFile = false;
        static String FIXLogFile = "";

        public ErrorLogger()
        {
            // Updated on every construction, but the writer thread opens its file only once, so
            // the path it uses is the value present when that thread starts the writer.
            ErrorLogFile = ep.getParameter("ErrorLogFile");
            lock (lockThis)
            {
                if (!WritingErrorLogFile)
                {
                    WritingErrorLogFile = true;
                    Thread tt = new Thread(new ThreadStart(writeMessagesThread));
                    tt.IsBackground = true;
                    tt.Start();
                }
            }
        }

        public void WriteError(String myErrorMessage)
        {
            MessageQueue.Enqueue(myErrorMessage);
        }

        private static void writeMessagesThread()
        {
            WritingErrorLogFile = true;
            String temp;
            // Opens in append mode and stays open while the loop runs. Each line is timestamped
            // when it is written, not when it was queued, and flushed at once.
            using (StreamWriter sw = new StreamWriter(ErrorLogFile, true) )
            {
                while (true)
                {
                    if (MessageQueue.Count > 0)
                    {
                        String TimeStamp = DateTime.Now.ToString("yyyyMMdd-HH:mm:ss.fff");
                        MessageQueue.TryDequeue(out temp);
                        temp = TimeStamp + ": " + temp;
                        sw.WriteLine(temp );
                        sw.Flush();
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
            }
        }
    }
}

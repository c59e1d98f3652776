/*
 * Helpers for FIX text, where each field is tag=value ended by the SOH character (char 1).
 * GetTagValue reads one field. IsFIXMessage and IsFullMessage test buffered stream text.
 * getMessageDescription builds a readable line from a template row using GetTagValue and a
 * DataDictionary. The other methods return the local IP address, a random upper-case string and an
 * MD5 hex digest. The only state is the fixed delimiter.
 */
using System;
using System.Text;
using System.Data;
using System.Security.Cryptography;
using System.Net;

namespace FIXCap
{
    class GlobalFunctions
    {
        /// <summary>
        /// Char 1 is the ASCII SOH control character, which FIX uses to end each tag=value field.
        /// </summary>
        string Delimiter = System.Convert.ToChar(1).ToString();

        /// <summary>
        /// Returns the value of the first field with this tag, or an empty string when the message
        /// is empty or lacks the tag. Putting a delimiter in front gives the first field one too,
        /// and searching for delimiter+tag+'=' keeps tag 35 from matching inside 135. Example: for
        /// '8=FIX.4.2&lt;SOH&gt;35=D&lt;SOH&gt;' and tag 35, the match is at 10. The value starts
        /// at 10+1+2+1=14 and ends at the next delimiter, at 15, giving 'D'.
        /// </summary>
        internal string GetTagValue(string myTag, string FIXMessage)
        {
            string myTagValue = "";

            if (FIXMessage != "")
            {
                string myWrkString = Delimiter + FIXMessage;

                if (myWrkString.IndexOf(Delimiter + myTag + "=", 0) != -1)
                {
                    int myBegin = myWrkString.IndexOf(Delimiter + myTag + "=", 0) + 1 + myTag.Length + 1;
                    int myEnd = myWrkString.IndexOf(Delimiter, myBegin + 1);
                    myTagValue = myWrkString.Substring(myBegin, myEnd - myBegin);
                }
            }

            return myTagValue;
        }

        /// <summary>
        /// True when '8=FIX' is followed by a checksum field whose value is already closed by a
        /// delimiter, so one whole message can be cut from the buffer. Text still waiting for the
        /// end of tag 10 gives false.
        /// </summary>
        internal bool IsFullMessage(string FIXMessage)
        {
            int msgStart = FIXMessage.IndexOf("8=FIX");
            if (msgStart >= 0)
            {
                // The delimiter before "10=" keeps a tag ending in 10, such as "110=", from
                // passing, as in the caller's search.
                int cksum = FIXMessage.IndexOf(Delimiter + "10=", msgStart);

                if (cksum >= 0 && FIXMessage.IndexOf(Delimiter, cksum + 1) > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tests whether the text between the first delimiter and the next '=' is a whole number,
        /// as a tag would be. For '8=FIX.4.2&lt;SOH&gt;9=120' that text is 9.
        /// </summary>
        internal bool IsFIXMessage(string Message)
        {
            // With no delimiter, IndexOf gives -1 and tagStart becomes 0, so the text before the
            // first '=' is tested instead.
            int tagStart = Message.IndexOf(Delimiter) + 1;
            int tagEnd = Message.IndexOf("=", tagStart);

            if (tagStart >= 0 && tagEnd >= 0)
            {
                int tagLength = tagEnd - tagStart;

                if (tagLength > 0)
                {
                    string tag = Message.Substring(tagStart, tagLength);

                    try
                    {
                        // A failed conversion throws, is caught, and gives false.
                        System.Convert.ToInt32(tag);
                        return true;
                    }
                    catch { }
                }
            }

            return false;
        }

        internal string getMessageDescription(string FIXMessage, string MessageDirection, DataTable FIXMessageDisplay)
        {
            DataDictionary dd = new DataDictionary();
            string FIXVersion = GetTagValue("8", FIXMessage);
            string MessageType = GetTagValue("35", FIXMessage);
            string MessageName = dd.GetTagValueDescription("35", MessageType);
            string MessageDescription = "";

            foreach (DataRow dr in FIXMessageDisplay.Rows)
            {
                string FirstTag = dr["FirstTag"].ToString();
                string FirstTagValue = dr["FirstTagValue"].ToString();

                if (GetTagValue(FirstTag, FIXMessage) == FirstTagValue)
                {
                    string SecondTag = dr["SecondTag"].ToString();
                    string SecondTagValue = dr["SecondTagValue"].ToString();

                    if (SecondTag == "" || GetTagValue(SecondTag, FIXMessage) == SecondTagValue)
                    {
                        MessageDescription = dr["MessageDescription"].ToString();
                        MessageDescription = MessageDescription.Replace("<MessageDirection>", MessageDirection);
                        MessageDescription = MessageDescription.Replace("<MessageName>", MessageName);

                        // Each pass takes the text from the first '<' to the first '>'. Dropping
                        // its first four characters and the '>' gives the tag number, so '<Tag38>'
                        // gives 38. Every copy of that placeholder is then replaced.
                        while (MessageDescription.IndexOf("<") > -1 && MessageDescription.IndexOf(">") > -1)
                        {
                            int TTagStart = MessageDescription.IndexOf("<");
                            int TTagEnd = MessageDescription.IndexOf(">") + 1;
                            int TTagLength = TTagEnd - TTagStart;
                            string TTag = MessageDescription.Substring(TTagStart, TTagLength);
                            int tagStart = 4;
                            int tagEnd = TTag.Length - 1;
                            int tagLength = tagEnd - tagStart;
                            string ActualTag = TTag.Substring(tagStart, tagLength);
                            string ActualTagValue = GetTagValue(ActualTag, FIXMessage);

                            if (ActualTag == "38" || ActualTag == "32" || ActualTag == "151" || ActualTag == "14")
                            {
                                // Convert 38, 32, 151 and 14 tag values to have comma's for readabiliuty
                                try
                                {
                                    // If the value doesn't parse as a number, it is inserted
                                    // unchanged.
                                    double dblActualTagValue = double.Parse(ActualTagValue);
                                    ActualTagValue = String.Format("{0:0,0}", dblActualTagValue);
                                }
                                catch { }
                            }
                            else
                            {
                                // Other tags use the dictionary's description when one comes back
                                // non-empty, otherwise the raw value.
                                string ActualTagValueDescription = dd.GetTagValueDescription(ActualTag, ActualTagValue);
                                if (ActualTagValueDescription != "")
                                {
                                    ActualTagValue = ActualTagValueDescription;
                                }
                            }

                            MessageDescription = MessageDescription.Replace(TTag, ActualTagValue);
                        }

                        break;
                    }
                }
            }

            return MessageDescription;
        }

        /// <summary>
        /// Get the local IP address
        /// </summary>
        internal String GetLocalIPAddress() {
            // Only the first address the host resolves to is returned. PacketCapture compares
            // packet source addresses with it to tell outbound from inbound traffic.
            return Dns.GetHostByName(Dns.GetHostName()).AddressList[0].ToString();
        }

        internal String RandomString(int size)
        {
            StringBuilder sb = new StringBuilder();
            Random rnd = new Random();

            for (int i = 0; i < size; i++)
            {
                // 26 times a value in [0,1), plus 65, floored, lies in 65..90, the codes of 'A' to
                // 'Z'.
                char c = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * rnd.NextDouble() + 65)));
                sb.Append(c);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the MD5 digest of the input's UTF-8 bytes as 32 lower-case hex digits, two per
        /// byte.
        /// </summary>
        internal String MD5(string input)
        {
            MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
            byte[] bs = Encoding.UTF8.GetBytes(input);
            bs = x.ComputeHash(bs);
            StringBuilder s = new StringBuilder();

            foreach (byte b in bs)
            {
                s.Append(b.ToString("x2").ToLower());
            }

            return s.ToString();
        }
    }
}

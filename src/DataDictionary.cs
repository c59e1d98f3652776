/*
 * Reads a dictionary XML file from the spec folder line by line using plain string searches rather
 * than an XML parser, and fills two static lookups shared by every instance: field numbers to
 * names, and "number-value" keys to descriptions. Message elements outside the fields section are
 * stored under "35-" plus their message type. GetTagName and GetTagValueDescription then answer
 * lookups and return an empty string for anything not loaded, so LoadDataDictionary has to run
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FIXCap
{
    class DataDictionary
    {
        static Dictionary<String, String> TagName = new Dictionary<String, String>();
        static Dictionary<String, String> TagValueDescription = new Dictionary<String, String>();

        /// <summary>
        /// The path is relative to the working directory. A missing file leaves the previous
        /// lookups untouched, and a found file clears both before parsing.
        /// </summary>
        internal void LoadDataDictionary(String Filename)
        {
            if (File.Exists(@".\spec\" + Filename))
            {
                TagName.Clear();
                TagValueDescription.Clear();

                Boolean fields = false;
                String field = "";

                foreach (String line in File.ReadAllLines(@".\spec\" + Filename))
                {
                    // Single quotes become double quotes, so attributes written with either quote
                    // style are found by the searches below, which look for =".
                    String tmpline = line.Replace("'", "\"");

                    // Tracks whether the current line lies inside the fields section. The opening
                    // and closing lines match no element test and only flip this flag.
                    if (line.Trim() == "<fields>")
                    {
                        fields = true;
                    }
                    else if (line.Trim() == "</fields>")
                    {
                        fields = false;
                    }

                    if (!fields)
                    {
                        // IndexOf must be greater than zero, so the element needs at least one
                        // character before it on the line, such as indentation.
                        if (tmpline.IndexOf("<message ") > 0)
                        {
                            string startstring = "msgtype=\"";
                            string endstring = "\"";
                            // Each attribute is cut between its opening quote and the next quote.
                            // For msgtype="D", start lands on D and end is the length 1, giving
                            // "D".
                            int start = tmpline.IndexOf(startstring, 0) + startstring.Length;
                            int end = tmpline.IndexOf(endstring, start) - start;
                            String msgtype = tmpline.Substring(start, end);

                            startstring = "name=\"";
                            endstring = "\"";
                            start = tmpline.IndexOf(startstring, 0) + startstring.Length;
                            end = tmpline.IndexOf(endstring, start) - start;
                            String description = tmpline.Substring(start, end);

                            TagValueDescription.Add("35-" + msgtype, description);
                        }
                    }
                    else if (fields)
                    {
                        if (tmpline.IndexOf("<field ") > 0)
                        {
                            string startstring = "number=\"";
                            string endstring = "\"";
                            int start = tmpline.IndexOf(startstring, 0) + startstring.Length;
                            int end = tmpline.IndexOf(endstring, start) - start;
                            String number = tmpline.Substring(start, end);
                            // Remembered so that the value lines following this field are keyed
                            // under its number.
                            field = number;

                            startstring = "name=\"";
                            endstring = "\"";
                            start = tmpline.IndexOf(startstring, 0) + startstring.Length;
                            end = tmpline.IndexOf(endstring, start) - start;
                            String name = tmpline.Substring(start, end);

                            TagName.Add(number, name);
                        }
                        else if (tmpline.IndexOf("<value ") > 0)
                        {
                            string startstring = "enum=\"";
                            string endstring = "\"";
                            int start = tmpline.IndexOf(startstring, 0) + startstring.Length;
                            int end = tmpline.IndexOf(endstring, start) - start;
                            String value = tmpline.Substring(start, end);
                            // For a field numbered 100 and enum="X", the key becomes "100-X", the
                            // same form GetTagValueDescription rebuilds from tag and value.
                            value = field + "-" + value;

                            startstring = "description=\"";
                            endstring = "\"";
                            start = tmpline.IndexOf(startstring, 0) + startstring.Length;
                            end = tmpline.IndexOf(endstring, start) - start;
                            String description = tmpline.Substring(start, end);

                            // A key that is already present keeps its first description instead of
                            // making Add throw. For example, a value of field 35 can match an
                            // earlier message entry.
                            if (!TagValueDescription.ContainsKey(value))
                            {
                                TagValueDescription.Add(value, description);
                            }
                        }
                    }
                }
            }
        }

        internal String GetTagName(string Tag)
        {
            String tagname = "";
            if (TagName.ContainsKey(Tag))
            {
                return TagName[Tag];
            }
            return tagname;
        }

        internal String GetTagValueDescription(string Tag, string Value)
        {
            String tagvaluedescription = "";
            if (TagValueDescription.ContainsKey(Tag + "-" + Value))
            {
                tagvaluedescription = TagValueDescription[Tag + "-" + Value];
            }
            return tagvaluedescription;
        }
    }
}

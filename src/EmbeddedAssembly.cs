using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

public class EmbeddedAssembly
{
    private static Dictionary<string, Assembly> dic;

    /// <summary>
    /// First tries to load the embedded bytes directly into memory; if that fails, it writes them
    /// to the temp folder and loads from the file.
    /// </summary>
    public static void Load(string embeddedResource, string fileName)
    {//simplified, with no error handling, logging, etc.

        if (dic == null)
        {
            dic = new Dictionary<string, Assembly>();
        }

        byte[] ba = null;
        Assembly asm = null;

        using (Stream stm = Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResource))
        {

            if (stm == null)
            {
                throw new Exception(embeddedResource + " is not found in Embedded Resources.");
            }

            // A single Read is assumed to fill the whole buffer for the stream's length.
            ba = new byte[(int)stm.Length];
            stm.Read(ba, 0, (int)stm.Length);
            try
            {
                asm = Assembly.Load(ba);
                dic.Add(asm.FullName, asm);
                return;
            }
            catch
            {
                //By writing the assembly to file and let Assembly.LoadFrom can circumvent this limitation. The loaded assemblies can load other depended libs in the same directory successfully.

                //However, loading the assembly from file can then lead to lock issue. We therefore check if the file already exists.


            }
        }

        bool fileOK = false;
        string tempFile = "";

        using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
        {

            // The temp file is rewritten only when its SHA-1 hash differs from the embedded bytes,
            // so an existing, possibly locked copy is reused when it matches.
            string fileHash = BitConverter.ToString(sha1.ComputeHash(ba)).Replace("-", string.Empty);
            tempFile = Path.GetTempPath() + fileName;

            if (File.Exists(tempFile))
            {

                byte[] bb = File.ReadAllBytes(tempFile);
                string fileHash2 = BitConverter.ToString(sha1.ComputeHash(bb)).Replace("-", string.Empty);

                if (fileHash == fileHash2)
                {

                    fileOK = true;
                }
                else
                {

                    fileOK = false;
                }
            }
            else
            {
                fileOK = false;
            }
        }

        if (!fileOK)
        {

            File.WriteAllBytes(tempFile, ba);
        }

        asm = Assembly.LoadFile(tempFile);

        // Registering the same assembly name twice makes Add throw, so each resource should be
        // loaded only once.
        dic.Add(asm.FullName, asm);
    }

    /// <summary>
    /// Returns null when nothing has been loaded or when the name is not registered.
    /// </summary>
    public static Assembly Get(string assemblyFullName)
    {

        if (dic == null || dic.Count == 0)
        {

            return null;
        }

        if (dic.ContainsKey(assemblyFullName))
        {
            return dic[assemblyFullName];
        }

        return null;
    }
}

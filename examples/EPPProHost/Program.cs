using System;
using System.IO;
using EPPProLib;

namespace EPPProHost
{
    /// <summary>
    /// Plays the host macro's part: creates the library through its ProgId, hands over the text
    /// and the text on either side of the cursor, then reads poppedName until it gives "".
    /// Usage: EPPProHost.exe textFile textBeforeCursor textAfterCursor
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            IPPProCOM pppro = (IPPProCOM)Activator.CreateInstance(Type.GetTypeFromProgID("EPPProMainClass.Hatch", true));
            pppro.targetText = File.ReadAllText(args[0]);
            pppro.getMarkStr(args[1], args[2]);

            // The first read starts the search; each later read waits for a key on the panel.
            string name;
            while ((name = pppro.poppedName) != "")
            {
                Console.WriteLine(name);
            }
            Console.WriteLine("KeyMode: " + pppro.KeyMode);
        }
    }
}

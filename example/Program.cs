/*
 * Writes one message of each level through an ILog with the switch named Example, prefixing every
 * line, then closes the logger.
 */
using System;
using System.Diagnostics;
using RENLAZA.Properties;

namespace Example
{
    class Program
    {
        static void Main()
        {
            ILog log = new TraceWrapper("Example", TraceLevel.Warning);
            log.Prefix = "Example: ";

            log.Debug("not written, since App.config sets this switch to Info");
            log.Info("lookup address {0}", Settings.Default.RENLAZA_RallaZa_PublicLookup);
            // A byte array is written as hyphen-joined hex pairs.
            log.Warn(new byte[] { 0x0A, 0xFF });
            // Only the innermost exception's message is written.
            log.Error(new Exception("lookup failed", new Exception("no answer from the lookup service")));
            log.Close();
        }
    }
}

/*
 * Adds the certificate file named by the first command-line argument to the local machine's
 * Trusted Publisher store, reporting each step on the console. Main first checks that an argument
 * was given, is non-empty and names an existing file, then loads the certificate, opens the
 * existing store read-write, adds it and closes the store.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.IO;

namespace InstallCert {
    class Program {

        static int Main(string[] args) {


            // simple command line validation
            if (args.Length == 0) {
                Console.WriteLine("Usage : InstallCert.exe <path to certificate file>");
                Environment.ExitCode = 1;
                return Environment.ExitCode;
            }
            String certPath = args[0];
            // did they pass us a certificate so we can add it to the store, if they did not, we should fail! 
            if (!String.IsNullOrEmpty(certPath))
                Console.WriteLine("Certificate file : " + certPath);
            else
            {
                Console.WriteLine("Invalid certificate file");
                Environment.ExitCode = 1;
                return Environment.ExitCode;
            }

            // does the certificate exist? 
            if (!File.Exists(certPath))
            {
                Console.WriteLine("File " + certPath + " does not exist");
                Environment.ExitCode = 1;
                return Environment.ExitCode;
            }


            try {

                Console.WriteLine("Constructing certificate from file...");
                // An unreadable or non-certificate file makes this constructor throw, which the
                // catch below turns into exit code 1.
                X509Certificate2 cert = new X509Certificate2(certPath);

                Console.WriteLine("Constructing store...");
                X509Store store = new X509Store(StoreName.TrustedPublisher, StoreLocation.LocalMachine);
                
                Console.WriteLine("Opening store...");
                // OpenExistingOnly makes Open throw instead of creating the store, and writing to
                // a LocalMachine store generally needs administrator rights.
                store.Open(OpenFlags.ReadWrite | OpenFlags.OpenExistingOnly);

                Console.WriteLine("Adding certificate");
                store.Add(cert);

                Console.WriteLine("Done");
                store.Close();

            } catch (Exception ex) {
                Console.WriteLine("Failed to add certificate to store. Exception " + ex.Message);
                Environment.ExitCode = 1;
            }

            // On success ExitCode was never set, so this returns its default of 0.
            return Environment.ExitCode;
        }

    }

}

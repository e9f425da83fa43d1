/*
 * Tests the certificate installer by running it under mono as a separate process, capturing its
 * output and exit code. The success test removes the certificate from the machine's
 * TrustedPublisher store first, so finding it afterwards proves the run added it, then removes it
 * again.
 */
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace InstallCert.Tests {
    public class ProgramTests {

        static int Run(string args, out string output) {
            ProcessStartInfo info = new ProcessStartInfo("mono", "InstallCert.exe " + args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process process = Process.Start(info)) {
                // Reads all output before WaitForExit, so a full output pipe cannot stall the
                // child before it exits.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void AddsCertificateToTrustedPublisherStore() {
            X509Certificate2 cert = new X509Certificate2("test.cer");
            X509Store store = new X509Store(StoreName.TrustedPublisher, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            store.Remove(cert);
            store.Close();

            string output;
            Assert.Equal(0, Run("test.cer", out output));
            Assert.EndsWith("Done", output.Trim());

            store.Open(OpenFlags.ReadWrite);
            // Single checks that exactly one certificate with this thumbprint is in the store.
            Assert.Single(store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false));
            store.Remove(cert);
            store.Close();
        }

        [Theory]
        [InlineData("", "Usage : InstallCert.exe <path to certificate file>")]
        [InlineData("\"\"", "Invalid certificate file")]
        [InlineData("missing.cer", "File missing.cer does not exist")]
        [InlineData("InstallCert.pdb", "Failed to add certificate to store.")]
        public void FailsWithMessage(string args, string message) {
            string output;
            // Every failure case expects exit code 1; an empty args string passes no argument,
            // while the quoted pair passes one empty argument.
            Assert.Equal(1, Run(args, out output));
            Assert.Contains(message, output);
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace PWRestart.Tests
{
    // PWRestart reads Environment.CommandLine, so it is started as its own process, as the frame starts it.
    public class PWRestartTests
    {
        private static (int exitCode, string output) Run(string arguments)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PWRestart.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var psi = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return (p.ExitCode, output);
            }
        }

        private static string WriteApplication(out string marker)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            marker = Path.Combine(dir, "started");
            string app = Path.Combine(dir, "app.sh");
            // A child shell writes the script, so that no process forked by this test host meanwhile
            // holds it open for writing ("text file busy" when it is started).
            Process.Start("sh", "-c \"printf '#!/bin/sh\\ntouch " + marker + "\\n' > " + app + " && chmod +x " + app + "\"").WaitForExit();
            return app;
        }

        // The process is a child of a shell that reaps it as soon as it ends, not of PWRestart:
        // PWRestart waits for its end (Mono's wait for a process that is not its child looks only
        // once) and then starts the application.
        [Fact]
        public void EndsTheNamedProcess_ThenStartsTheApplication()
        {
            string app = WriteApplication(out string marker);
            var psi = new ProcessStartInfo("sh", "-c \"sleep 300 > /dev/null & echo $!; wait\"") { UseShellExecute = false, RedirectStandardOutput = true };
            Process sh = Process.Start(psi);
            int oldId = int.Parse(sh.StandardOutput.ReadLine());

            var (exitCode, output) = Run("-PROCESSID=" + oldId + " -APP=" + app);

            Assert.True(sh.WaitForExit(1000), output);
            Assert.True(exitCode == 0, output);
            for (int i = 0; i < 50 && !File.Exists(marker); i++) System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(marker), output);
        }

        [Fact]
        public void StartsTheApplicationOnceTheProcessIsGone()
        {
            string app = WriteApplication(out string marker);
            Process gone = Process.Start(new ProcessStartInfo("true") { UseShellExecute = false });
            gone.WaitForExit();

            var (exitCode, output) = Run("-PROCESSID=" + gone.Id + " -APP=" + app);

            Assert.True(exitCode == 0, output);
            for (int i = 0; i < 50 && !File.Exists(marker); i++) System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(marker), output);
        }

        [Fact]
        public void RejectsANonNumericProcessId()
        {
            string app = typeof(PWRestartTests).Assembly.Location;

            var (exitCode, output) = Run("-APP=\"" + app + "\" -PROCESSID=abc");

            Assert.Equal(255, exitCode & 0xFF);
            Assert.Contains("Invalid ProcessId", output);
        }
    }
}

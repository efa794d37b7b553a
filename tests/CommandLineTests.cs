/*
 * End-to-end tests that start the built program under mono with command-line arguments, compress a
 * Unicode sample, uncompress it back and compare the bytes. Each run gets its own temporary home
 * and registry folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace FFEDIT_Sub.Tests
{
    // Starts the built program as its users do: mono <folder>/<program>.exe <arguments>.
    public class CommandLineTests
    {
        static readonly string ProgramFolder = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// A fresh home per call keeps the program's registry writes under MONO_REGISTRY_PATH apart
        /// from the user's and from other runs. The test fails if the process runs past 60 seconds
        /// or exits nonzero.
        /// </summary>
        static void Run(string workingDirectory, string exe, string arguments)
        {
            string home = ProgramTests.TempDir();
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments);
            start.UseShellExecute = false;
            start.WorkingDirectory = workingDirectory;
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(home, "registry");
            start.EnvironmentVariables["HOME"] = home;
            using (Process proc = Process.Start(start))
            {
                Assert.True(proc.WaitForExit(60000));
                Assert.Equal(0, proc.ExitCode);
            }
        }

        [Fact]
        public void CompressThenUncompressGivesBackTheOriginal()
        {
            string dir = ProgramTests.TempDir();
            string unicode = Path.Combine(dir, "a.s"), compressed = Path.Combine(dir, "b.s");
            // This output lies in a folder not yet created, so the uncompress run has to create
            // it.
            string back = Path.Combine(dir, "new", "c.s");
            File.WriteAllBytes(unicode, ProgramTests.Unicode);
            string exe = Path.Combine(ProgramFolder, "FFEDIT_Sub.exe");

            Run(dir, exe, "\"" + unicode + "\" /c \"o:" + compressed + "\"");
            // The Unicode sample starts with 0xFF from its byte-order mark, so a different first
            // byte shows the file was rewritten compressed.
            Assert.NotEqual(0xFF, File.ReadAllBytes(compressed)[0]);
            Run(dir, exe, "\"" + compressed + "\" /u \"o:" + back + "\"");
            Assert.Equal(ProgramTests.Unicode, File.ReadAllBytes(back));
        }

        [Fact]
        public void UnicodeNamedProgramTakesPathsFromItsOwnFolder()
        {
            string dir = ProgramTests.TempDir();
            string exe = Path.Combine(dir, "ffeditc_unicode.exe");
            File.Copy(Path.Combine(ProgramFolder, "FFEDIT_Sub.exe"), exe);
            Directory.CreateDirectory(Path.Combine(dir, "ConvertUtils"));
            foreach (string tool in new[] { "comp.exe", "decomp.exe" })
                File.Copy(Path.Combine(ProgramFolder, "ConvertUtils", tool), Path.Combine(dir, "ConvertUtils", tool));
            File.WriteAllBytes(Path.Combine(dir, "u.t"), ProgramTests.Unicode);

            // Each run starts in a new empty working directory, so the bare names u.t, a.t and b.t
            // can only resolve against the copied executable's own folder.
            Run(ProgramTests.TempDir(), exe, "u.t /c o:a.t");
            Run(ProgramTests.TempDir(), exe, "a.t /u o:b.t");
            Assert.Equal(ProgramTests.Unicode, File.ReadAllBytes(Path.Combine(dir, "b.t")));
        }
    }
}

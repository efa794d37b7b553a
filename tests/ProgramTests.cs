/*
 * In-process tests of Program's argument checks, its placeholder Train Simulator registry entry
 * and the window's Convert button. The registry test creates and removes its own keys.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace FFEDIT_Sub.Tests
{
    // These tests share Program's static fields, so they stay in one class and run one at a time.
    // test.sh starts them from the program's folder with the registry in a temporary folder.
    public class ProgramTests
    {
        /// <summary>
        /// Sample file content in UTF-16 little-endian with its byte-order mark, so its first byte
        /// is 0xFF; the round-trip tests compare against these exact bytes.
        /// </summary>
        internal static readonly byte[] Unicode = Encoding.Unicode.GetPreamble()
            .Concat(Encoding.Unicode.GetBytes("SIMISA@@@@@@@@@@JINX0s1t______\r\n\r\nshape ( )\r\n")).ToArray();

        internal static string TempDir()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        [Fact]
        public void ValidParamsRefusesEachBadArgumentUnlessUnicodeNamed()
        {
            string dir = TempDir();
            string s = Path.Combine(dir, "a.s"), txt = Path.Combine(dir, "a.txt"), output = Path.Combine(dir, "b.s");
            File.WriteAllText(s, "");
            File.WriteAllText(txt, "");
            // With sfmRun off, all checks apply, and each call below breaks one rule; the
            // upper-cased output shows that the identical-path check ignores case.
            Program.sfmRun = false;
            Assert.StartsWith("Input file doesn't exist", Program.validParams(Path.Combine(dir, "x.s"), output, "comp"));
            Assert.StartsWith("Input file path is identical", Program.validParams(s, s.ToUpper(), "comp"));
            Assert.StartsWith("Input file has an invalid extension", Program.validParams(txt, Path.Combine(dir, "b.txt"), "comp"));
            Assert.StartsWith("Output file extension doesn't match", Program.validParams(s, Path.Combine(dir, "b.t"), "uncomp"));
            Assert.StartsWith("Mode parameter is missing or invalid", Program.validParams(s, output, ""));
            Assert.Equal("", Program.validParams(s, output, "uncomp"));
            // With sfmRun on, validParams accepts a missing input, no output and no mode. It is
            // reset afterwards so later tests get normal checking.
            Program.sfmRun = true;
            Assert.Equal("", Program.validParams(Path.Combine(dir, "x.q"), "", ""));
            Program.sfmRun = false;
        }

        [Fact]
        public void CreateDummyRegWritesThePlaceholderEntry()
        {
            // On 64-bit Windows, the 32-bit registry view lives under Wow6432Node, so the entry is
            // looked for there.
            string parent = Program.Win64Bit() ? @"Software\Wow6432Node\Microsoft" : @"Software\Microsoft";
            string entry = parent + @"\Microsoft Games\Train Simulator\1.0";
            // Only the parent key is made, so no Train Simulator entry exists yet; the OpenRails
            // Route folder set next is what should end up in Path.
            Registry.LocalMachine.CreateSubKey(parent).Close();
            string orFolder = TempDir();
            using (RegistryKey folders = Registry.CurrentUser.CreateSubKey(@"Software\OpenRails\ORTS\Folders"))
                folders.SetValue("Route", orFolder);
            string trainCreated, orPath;

            Assert.Equal("None", Program.mstsRegPresent());
            Assert.True(Program.createDummyReg(out trainCreated, out orPath));
            Assert.Equal("Dummy", Program.mstsRegPresent());
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(entry))
            {
                Assert.Equal(orFolder, key.GetValue("Path"));
                Assert.Equal("Dummy", key.GetValue("Dummy"));
            }
            Assert.Equal("yes", trainCreated);
            // createDummyReg also leaves an empty train.exe in that folder and reports it through
            // trainCreated.
            Assert.Equal(0, new FileInfo(Path.Combine(orFolder, "train.exe")).Length);

            // A registered folder that no longer exists counts as none.
            using (RegistryKey folders = Registry.CurrentUser.CreateSubKey(@"Software\OpenRails\ORTS\Folders"))
                folders.SetValue("Route", Path.Combine(orFolder, "gone"));
            Assert.True(Program.createDummyReg(out trainCreated, out orPath));
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(entry))
                Assert.Equal("Dummy", key.GetValue("Path"));
            // Removing the whole OpenRails key must give the same Dummy fallback as a vanished
            // folder.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\OpenRails");
            Assert.True(Program.createDummyReg(out trainCreated, out orPath));
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(entry))
                Assert.Equal("Dummy", key.GetValue("Path"));
            // Removing the placeholder again keeps later runs starting from the None state.
            Registry.LocalMachine.DeleteSubKeyTree(parent + @"\Microsoft Games");
        }

        [Fact]
        public void WindowCompressesAndUncompressesOnConvert()
        {
            // As Main does for the no-argument start, from the current directory.
            Program.compPath = Path.Combine(Program.convertProgs, "comp.exe");
            Program.decompPath = Path.Combine(Program.convertProgs, "decomp.exe");
            string dir = TempDir();
            string unicode = Path.Combine(dir, "a.w"), compressed = Path.Combine(dir, "b.w"), back = Path.Combine(dir, "c.w");
            File.WriteAllBytes(unicode, Unicode);
            using (Form1 form = new Form1())
            {
                // Show is needed because PerformClick does nothing on a button that cannot be
                // selected, as on a hidden form.
                form.Show();
                form.txtInput.Text = unicode;
                form.txtOutput.Text = compressed;
                form.rbCompress.Checked = true;
                // PerformClick runs the handler synchronously, so the compressed file exists
                // before the second click reads it.
                form.btnConvert.PerformClick();
                form.txtInput.Text = compressed;
                form.txtOutput.Text = back;
                form.rbUncompress.Checked = true;
                form.btnConvert.PerformClick();
                // The label keeps only the second conversion's message, so the first conversion is
                // checked through the compressed file's first byte below.
                Assert.Equal("Action Completed", form.lblResult.Text);
            }
            Assert.NotEqual(0xFF, File.ReadAllBytes(compressed)[0]);
            Assert.Equal(Unicode, File.ReadAllBytes(back));
        }
    }
}

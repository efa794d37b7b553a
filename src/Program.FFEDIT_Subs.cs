/*
 * Converts one .s, .t or .w file between its compressed and uncompressed forms by running one of
 * two helper programs from a ConvertUtils folder, or opens a window form when started without
 * arguments. Before either path, Main checks an HKLM 1.0 registry key, and when neither registry
 * view has it, createDummyReg writes Path and Dummy values there, taking the path from the first
 * existing folder listed under a per-user Folders key. With arguments, Main parses them by
 * position into static fields, validParams vets them, checkOutputFolder prepares the output
 * directory, and convertFile picks the helper from the input's byte-order mark and waits for it.
 * The static fields mode, sfmRun, appPath and the helper paths are shared state that Main sets and
 * the other methods read, so parsing must finish before convertFile runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Diagnostics;

namespace FFEDIT_Sub
{
    static class Program
    {

        //
        // PROGRAM VARIABLES
        //
        public static string procPar = "";
        /// <summary>
        /// Starts as the current directory; Main replaces it with the executable's folder whenever
        /// arguments are given.
        /// </summary>
        public static string appPath = System.IO.Directory.GetCurrentDirectory();
        public static string workingDirectory = "";
        /// <summary>
        /// Computed once from the initial appPath; Main recomputes it and both helper paths when it
        /// moves appPath.
        /// </summary>
        public static string convertProgs = System.IO.Path.Combine(appPath, @"ConvertUtils");
        public static string compPath = "";
        public static string decompPath = "";
        /// <summary>
        /// Switch placed before the helper's file arguments, chosen by input extension in
        /// convertFile; for any other extension it keeps its previous value.
        /// </summary>
        public static string p1 = "";
        /// <summary>
        /// Either "comp", "uncomp" or empty; set only from the third command-line element and read
        /// by both validParams and convertFile.
        /// </summary>
        public static string mode = "";
        /// <summary>
        /// True when the executable is named ffeditc_unicode.exe; then file names are combined with
        /// the executable folder, validation is skipped and mode may stay empty.
        /// </summary>
        public static bool sfmRun = false;

        //==========================================
        [STAThread]
        static void Main(string[] args)
        {
            //======================================
            compPath = Path.Combine(convertProgs, @"comp.exe");
            decompPath = Path.Combine(convertProgs, @"decomp.exe");
            string dummyTrainCreated = "";
            string orPath = "";
            Int32 callerId = -1;
            string copyInFile = "";
            string copyOutFile = "";
            // Returns "None" only when neither the native nor the Wow6432Node view of the key
            // exists; any other result, null included, skips the registry setup below.
            string msts = mstsRegPresent();

            if (msts == "None")
            {
                createDummyReg(out dummyTrainCreated, out orPath);
            }
            sfmRun = false;
            string lstParameters = "Testing - Parameters List" + "\n\n";
            if (args.Length == 0)
            {
                copyInFile = Path.Combine(appPath, "TEMPDP.s");
                copyOutFile = Path.Combine(appPath, "TEMPDPX.s");
                // With no arguments only the window form runs; none of the conversion code below
                // is reached.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Form1());
            }
            else
            {
                // Unlike args, this array has the program path at index 0, so callerId counts from
                // the executable: 0 program, 1 input, 2 output or mode flag, 3 output, 4 debug
                // flag.
                string[] vars = Environment.GetCommandLineArgs();

                for (int i = 0; i < vars.Length; i++)
                {

                    string arg = vars[i];
                    callerId++;
                    lstParameters = lstParameters + callerId + " = " + arg + '\n';

                    if (callerId == 0)
                    {
                        string fileName = System.IO.Path.GetFileName(arg);
                        if (fileName.ToLower() == "ffeditc_unicode.exe")
                        {
                            sfmRun = true;
                        }
                        appPath = Path.GetDirectoryName(arg);
                        convertProgs = Path.Combine(appPath, @"ConvertUtils");
                        compPath = Path.Combine(convertProgs, @"comp.exe");
                        decompPath = Path.Combine(convertProgs, @"decomp.exe");
                    }

                    if (callerId == 1)
                    {
                        if (sfmRun) copyInFile = Path.Combine(appPath, arg);
                        else copyInFile = arg;

                    }

                    if (callerId == 2)
                    {
                        // The output is recognised by an o: marker anywhere in the argument, and
                        // everything after it is the path; for example "/o:C:\out\a.s" gives
                        // C:\out\a.s. Without the marker the argument is read as the mode flag,
                        // with /c checked before /u.
                        int i2 = arg.IndexOf("o:");
                        if (i2 != -1)
                        {
                            if (sfmRun) copyOutFile = Path.Combine(appPath, arg.Substring(i2 + 2));
                            else copyOutFile = arg.Substring(i2 + 2);
                        }
                        else
                        {
                            if (arg.IndexOf("/c") != -1) mode = "comp";
                            else
                            {
                                if (arg.IndexOf("/u") != -1) mode = "uncomp";
                            }

                        }
                    }

                    // The fourth element supplies the output when the third was the mode flag; if
                    // both carry o:, this later one wins.
                    if (callerId == 3)
                    {
                        int i2 = arg.IndexOf("o:");
                        if (i2 != -1)
                        {
                            if (sfmRun) copyOutFile = Path.Combine(appPath, arg.Substring(i2 + 2));
                            else copyOutFile = arg.Substring(i2 + 2);
                        }
                    }
                    if (callerId == 4)
                    {
                        // A /X flag shows the arguments read so far and waits for OK before any
                        // conversion starts.
                        if (arg.IndexOf("/X") != -1)
                        {
                            MessageBox.Show(lstParameters + "\n" + "\n" + "Press <OK> to continue.");
                        }
                    }
                }

                // An empty string means the parameters passed; any other text is the reason shown
                // to the user.
                string res = validParams(copyInFile, copyOutFile, mode);

                if (res == "")
                {
                    if (!sfmRun)
                    {
                        // Only the run without sfmRun creates the output folder before conversion.
                        checkOutputFolder(copyOutFile);
                    }
                    convertFile(copyInFile, copyOutFile, mode);
                }
                else
                {
                    MessageBox.Show(res + "\n\n" + "Action aborted - Press <OK> to quit.");
                }

            }

        }
        //===============
        // PROCEDURES
        //===============

        public static string convertFile(string inFileC, string outFileC, string action)
        {
            bool utfRes = false;
            string inExt = Path.GetExtension(inFileC);
            if (inExt.ToLower() == ".s") p1 = "/s ";
            if (inExt.ToLower() == ".t") p1 = "/t ";
            if (inExt.ToLower() == ".w") p1 = "/w ";
            string nProg = "";
            // The whole input is read only to test its first two bytes: FF FE is the UTF-16
            // little-endian byte-order mark, treated here as the uncompressed form.
            byte[] byts = File.ReadAllBytes(inFileC);
            if (byts.Length > 1 && byts[0] == 0xFF && byts[1] == 0xFE)
            {
                //unicode
                utfRes = true;
            }
            // The requested mode is compared with the detected form; for example, a file starting
            // FF FE with mode uncomp is already uncompressed, so the helper is not run. An empty
            // mode never aborts here, and the direction then follows the file alone.
            if (utfRes && mode == "uncomp" || !utfRes && mode == "comp")
            {
                MessageBox.Show("Input file is already in the required format.\n\nAction aborted - Press <OK> to quit.");
                return "Action aborted";
            }
            // The action argument is overwritten here, so the caller's value is never used; the
            // helper is chosen from the byte-order mark, not from mode.
            if (utfRes)
            {
                nProg = compPath;
                action = "compressed";
            }
            else
            {
                nProg = decompPath;
                action = "uncompressed";
            }
            if (mode == "" && sfmRun)
            {
                MessageBox.Show("File is to be " + action + ".\n" + "Press <OK> to continue.");

            }

            // For input C:\a\x.s and output C:\b\y.s this gives: /s "C:\a\x.s" "C:\b\y.s", with
            // quotes so paths containing spaces stay one argument each.
            procPar = p1 + '\"' + inFileC + "\" " + '\"' + outFileC + '\"';

            Process proc = new Process();
            proc.StartInfo.WorkingDirectory = convertProgs;
            // With UseShellExecute true, the runas verb asks Windows to start the helper elevated;
            // WaitForExit blocks until it ends, and the returned text is fixed whatever the
            // helper's exit code.
            proc.StartInfo.Verb = "runas";
            proc.StartInfo.FileName = nProg;
            proc.StartInfo.Arguments = procPar;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo.UseShellExecute = true;
            proc.Start();
            proc.WaitForExit();
            return "Action Completed";

        }

        /// <summary>
        /// Checks run in a fixed order and the first failure wins: mode, input existence, identical
        /// paths compared case-insensitively, input extension, then matching output extension.
        /// Under sfmRun none of them apply and the result is always empty.
        /// </summary>
        public static string validParams(string inputF, string outputF, string action)
        {
            string resultV = "";
            if (!sfmRun)
            {
                if (action == "comp" || action == "uncomp")
                {
                    if (System.IO.File.Exists(inputF))
                    {
                        if (inputF.ToLower() == outputF.ToLower())
                        {
                            resultV = "Input file path is identical to the output file path.\n" + inputF + "\n";
                        }
                        else
                        {
                            string extIn = Path.GetExtension(inputF).ToLower();

                            if (extIn != ".s" && extIn != ".t" && extIn != ".w")
                            {
                                resultV = "Input file has an invalid extension.\n" + inputF + "\n";
                            }
                            else
                            {
                                string extOut = Path.GetExtension(outputF).ToLower();
                                if (extOut != extIn)
                                {
                                    resultV = "Output file extension doesn't match that of input file.\n" + "Input : " + inputF + "\nOutput : " + outputF + "\n";
                                }
                            }
                        }
                    }
                    else
                    {
                        resultV = "Input file doesn't exist -\n" + inputF + "\n";
                    }
                }
                else
                {
                    resultV = "Mode parameter is missing or invalid.\n";
                }
            }
            return resultV;
        }

        /// <summary>
        /// Creates the directory part of the output path, including any missing parent folders, so
        /// the helper has somewhere to write.
        /// </summary>
        public static void checkOutputFolder(string outputFl)
        {
            string OutFolder = Path.GetDirectoryName(outputFl);
            if (!Directory.Exists(OutFolder))
            {
                Directory.CreateDirectory(OutFolder);
            }
        }

        /// <summary>
        /// Looks in the native view first and the Wow6432Node view second, then prefers Dummy over
        /// MSTS_Swap over Path; if the key exists but holds none of them, the result is null rather
        /// than "None".
        /// </summary>
        public static string mstsRegPresent()
        {
            string valRet = "None";
            RegistryKey key1 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Microsoft Games\\Train Simulator\\1.0");
            if (key1 == null)
            {
                key1 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Microsoft Games\\Train Simulator\\1.0");
            }
            if (key1 != null)
            {
                valRet = (string)key1.GetValue("Dummy");
                if (valRet == null) valRet = (string)key1.GetValue("MSTS_Swap");
                if (valRet == null) valRet = (string)key1.GetValue("Path");
                key1.Close();
            }
            return valRet;
        }

        /// <summary>
        /// Falls back to the literal path Dummy when no listed folder exists. Writing the Dummy
        /// value lets mstsRegPresent find the key on later runs, so Main repeats this setup only if
        /// the key is removed; writing under HKLM needs administrative rights.
        /// </summary>
        public static bool createDummyReg(out string dummyTrainCreated, out string orPath)
        {
            var openRails = getOpenRails();
            orPath = openRails[0];
            dummyTrainCreated = openRails[1];
            bool success = false;
            if (orPath == "None")
            {
                orPath = "Dummy";
            }
            RegistryKey key1;
            // IntPtr.Size reflects the running process, so a 64-bit process writes under
            // Wow6432Node, the view that 32-bit programs are redirected to.
            if (Win64Bit())
            {
                key1 = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Microsoft", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
            }
            else
            {
                key1 = Registry.LocalMachine.OpenSubKey("Software\\Microsoft", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);
            }

            if (key1 != null)
            {
                RegistryKey key2 = key1.CreateSubKey(@"Microsoft Games\Train Simulator\1.0");
                key2.SetValue("Path", orPath);
                key2.SetValue("Dummy", "Dummy");
                key2.Close();
                key1.Close();
                success = true;
            }
            return success;
        }

        //===========================================================
        // FUNCTIONS
        //===========================================================

        public static bool Win64Bit()
        {
            // Gives 8 in a 64-bit process and 4 in a 32-bit one; it describes the process, not the
            // operating system.
            return IntPtr.Size == 8;
        }

        /// <summary>
        /// Returns two strings: index 0 is the first existing folder listed under the per-user
        /// Folders key, or "None"; index 1 is "yes" only when an empty train.exe was just created
        /// in that folder.
        /// </summary>
        public static string[] getOpenRails()
        {
            string ruta = "None";
            string[] retVar = new string[2];
            retVar[1] = "no";

            RegistryKey key1 = Registry.CurrentUser.OpenSubKey("Software\\OpenRails\\ORTS\\Folders", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.FullControl);

            if (key1 != null)
            {
                string[] names = key1.GetValueNames();
                if (names.Length > 0)
                {
                    // The first value naming an existing folder wins. If none exists, ruta stays
                    // "None".
                    for (int i = 0; i < names.Length; ++i)
                    {
                        ruta = key1.GetValue(names[i]).ToString();
                        if (Directory.Exists(ruta)) break;
                        ruta = "None";
                    }
                }
                key1.Close();
            }


            if (ruta != "None")
            {
                string trainExe = Path.Combine(ruta, @"train.exe");
                if (!System.IO.File.Exists(trainExe))
                {
                    // Create returns an open stream; disposing it at once leaves a zero-byte file.
                    System.IO.File.Create(trainExe).Dispose();
                    retVar[1] = "yes";
                }
            }
            retVar[0] = ruta;
            return retVar;
        }
    }
}

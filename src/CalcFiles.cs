/*
 * Procedures and files: the commands that act on the session rather than compute a value (ChDir,
 * Run, Save, Restore, the bases, Priority, History, Delete, Quit, Exit and the ON/OFF flags),
 * Save All / Restore All, reading a number from a text file, the log file name, the test for a
 * code file named on the command line, and the clean-up after an exception.
 */
using System;
using System.IO;

namespace MyNamespace
{
    public partial class Calc
    {
        // Flags set in the ECHO ON/OFF style of Common.BatchOps: "TimeIt On", "TimeIt Off" (any
        // case); the name alone shows the flag. A bare "Diag" is the function Diag applied to the
        // top (AFunction), so only "Diag On" / "Diag Off" reach this flag.
        static readonly string[] flagNames = { "TIMEIT", "DEBUG", "DIAG", "LIST", "AUTOD", "SAVETOP", "QUIET" };

/////////////////////////////////////////////////////////////////////////////

// Method to do a procedure, returns false if st does not start with one
// j = 1 (Restore) or 2 (Save) with the file name in stx are left for ChkResSav

        public static bool AProcedure(ref string st, ref int j, ref string stx)
        {
            string fld = Common.GetField(ref st);
            int n = fld.Length;
            bool paren = n < st.Length && st[n] == '(';
            bool alone = Alone(st, fld);
            int v;
            string fName;

            switch(fld)
            {
                case "CHDIR":
                    if(!paren && !alone) return false;
                    if(!FileArg(ref st, n, paren, out fName)) return true;
                    bool found = fName == "" || Directory.Exists(fName);
                    string stC = "\"" + fName + "\"";
                    Common.ChangeDir(ref stC);
                    if(!found) MultiID.muErr = true; // ChangeDir has said "Path not found!"
                    return true;

                case "RUN":
                    if(!paren) return false;
                    if(!FileArg(ref st, n, paren, out fName)) return true;
                    if(fName == "")
                    {
                        MultiID.MuWriteErr("File name expected: Run(\"\")");
                        return true;
                    }
                    Common.RunFile(fName); // A missing file is reported by OpenRead, muErr set
                    return true;

                case "SAVE":
                case "RESTORE":
                    if(!paren && !alone) return false;
                    if(!FileArg(ref st, n, paren, out fName)) return true;
                    j = fld == "SAVE" ? 2 : 1;
                    stx = fName; // "" = the default file
                    return true;

                // The argument of Base, BaseI and BaseO is always read in decimal, so Base(10)
                // gets back to decimal from any base, and the Base(n) lines of saved files read
                // back right
                case "BASE":
                case "BASEI":
                case "BASEO":
                    if(!paren) return false;
                    int bI = MultiID.baseI;
                    MultiID.baseI = 10;
                    bool ok = IntArg(ref st, n, 2, 36, fld == "BASE" ? "Base" : fld == "BASEI" ? "BaseI" : "BaseO", out v);
                    MultiID.baseI = bI;
                    if(!ok) return true;
                    if(fld != "BASEO") MultiID.baseI = v;
                    if(fld != "BASEI") MultiID.baseO = v;
                    return true;

                case "PRIORITY":
                    if(alone)
                    {
                        Common.DelNPBls(ref st, n);
                        Common.DisplayPriority();
                        return true;
                    }
                    if(!paren) return false;
                    if(!IntArg(ref st, n, -2, 2, "Priority", out v)) return true;
                    Common.SetPriority(v);
                    if(!Common.quiet) Common.DisplayPriority();
                    return true;

                case "HISTORY":
                    if(!paren) return false;
                    if(IntArg(ref st, n, 1, 100000, "History", out v)) Common.ReSizeHist(v);
                    return true;

                case "DELETE":
                    if(!paren) return false;
                    Common.DelNPBls(ref st, n + 1);
                    string name = Common.GetField(ref st);
                    name = st.Substring(0, name.Length); // as typed
                    Common.DelNPBls(ref st, name.Length);
                    if(!st.StartsWith(")"))
                    {
                        Common.ReportSin(") expected: Delete(" + name + "|", ref st);
                        return true;
                    }
                    Common.DelNPBls(ref st, 1);
                    Common.LFind(name, out v);
                    if(v == 0) MultiID.MuWriteErr("Delete: no named number " + name);
                    else if(v <= Common.saveI) MultiID.MuWriteErr("Delete: " + Common.nList[v].Nm + " is protected");
                    else
                    {
                        if(!Common.quiet) MultiID.WriteDLn("Named number " + Common.nList[v].Nm + " deleted");
                        DeleteAt(v);
                    }
                    return true;

                // Quit asks (the run window's timer sees tQuitReq), Exit quits without asking;
                // the rest of the command line is dropped
                case "QUIT":
                case "EXIT":
                    if(!alone) return false;
                    Common.tQuitReq = true;
                    if(fld == "EXIT") Common.tExitFlag = true;
                    st = "";
                    Common.noChange = false;
                    return true;
            }

            if(Array.IndexOf(flagNames, fld) >= 0) return Flag(ref st, fld, alone);

// A bare existing file name runs it: the name ends at the first blank or ";"
            int k = st.IndexOfAny(new char[] { ' ', ';' });
            if(k < 0) k = st.Length;
            fName = st.Substring(0, k);
            if(k == 0 || !GetFName(ref fName)) return false;
            Common.DelNPBls(ref st, k);
            Common.RunFile(fName);
            return true;
        }

        // True when the field is the whole statement and names no named number
        static bool Alone(string st, string fld)
        {
            int i;
            if(fld.Length < st.Length && st[fld.Length] != ';') return false;
            Common.LFind(fld, out i);
            return fld != "" && i == 0;
        }

        // An ON/OFF flag: "Name On", "Name Off", or Name alone to show it
        static bool Flag(ref string st, string fld, bool alone)
        {
            int n = fld.Length;
            string on = "";
            if(!alone)
            {
                if(n >= st.Length || st[n] != ' ') return false;
                string rest = st.Substring(n + 1);
                int k = rest.IndexOfAny(new char[] { ' ', ';' });
                if(k < 0) k = rest.Length;
                on = rest.Substring(0, k).ToUpper();
                if(on != "ON" && on != "OFF") return false;
                n += 1 + k;
            }
            else if(fld == "DIAG") return false;
            Common.DelNPBls(ref st, n);

            bool b = on == "ON";
            switch(fld)
            {
                case "TIMEIT": if(alone) b = MultiID.timeIt; else MultiID.timeIt = b; break;
                case "DEBUG": if(alone) b = MultiID.debug; else MultiID.debug = b; break;
                case "DIAG": MultiID.diagOn = b; break;
                case "LIST": if(alone) b = listOn; else listOn = b; break;
                case "AUTOD": if(alone) b = Common.autoD; else Common.autoD = b; break;
                case "SAVETOP": if(alone) b = Common.saveTop; else Common.saveTop = b; break;
                case "QUIET": if(alone) b = Common.quiet; else Common.quiet = b; break;
            }
            if(alone)
            {
                string nm = fld.Substring(0, 1) + fld.Substring(1).ToLower();
                if(fld == "TIMEIT") nm = "TimeIt";
                if(fld == "AUTOD") nm = "AutoD";
                if(fld == "SAVETOP") nm = "SaveTop";
                MultiID.WriteDLn(nm + " is " + (b ? "On" : "Off"));
            }
            return true;
        }

        // Takes ("file") after the n characters of the procedure name; no "(" or () gives ""
        static bool FileArg(ref string st, int n, bool paren, out string fName)
        {
            fName = "";
            Common.DelNPBls(ref st, n);
            if(!paren) return true;
            Common.DelNPBls(ref st, 1);
            if(st.StartsWith("\""))
            {
                fName = Common.FileNm(ref st); // leaves st at the closing quote
                if(st.StartsWith("\"")) Common.DelNPBls(ref st, 1);
            }
            if(st.StartsWith(")"))
            {
                Common.DelNPBls(ref st, 1);
                return true;
            }
            Common.ReportSin("Quoted file name and ) expected: |", ref st);
            return false;
        }

        // Evaluates (expression) after the n characters of the procedure name into a temporary
        // and reads it as an int from low to high
        static bool IntArg(ref string st, int n, int low, int high, string what, out int v)
        {
            int tI;
            bool ok;
            v = 0;
            Common.DelNPBls(ref st, n + 1);
            Common.InitNAdd(1, "Proc-tI", out tI);
            ok = Expression(ref st, tI);
            if(!ok) Common.ReportSin("Expression expected: " + what + "(|", ref st);
            else if(!MultiID.muErr && !st.StartsWith(")"))
            {
                Common.ReportSin(") expected: " + what + "(...|", ref st);
                ok = false;
            }
            ok = ok && !MultiID.muErr;
            if(ok)
            {
                Common.DelNPBls(ref st, 1);
                if(Common.nList[tI].Rs != 0)
                {
                    MultiJD.ErrNotScalar();
                    ok = false;
                }
                else
                {
                    v = XJCalLst.Get1InJ(-100000000, 100000000, Common.nList[tI]);
                    if(v < low || v > high)
                    {
                        MultiID.MuWriteErr(what + ": " + v + " is not from " + low + " to " + high);
                        ok = false;
                    }
                }
            }
            Common.LDelete(tI);
            return ok;
        }

        // Deletes entry zI and keeps the indices of the top and of the learn message pointing
        // at their entries; deleting the top makes Top the top
        static void DeleteAt(int zI)
        {
            Common.LDelete(zI);
            if(Common.iTop > zI) Common.iTop--;
            else if(Common.iTop == zI) Common.iTop = 1;
            if(Common.lrnL > zI) Common.lrnL--;
            else if(Common.lrnL == zI) Common.lrnL = 0;
        }

        // Temporaries are the entries made by InitNAdd for a calculation: their names hold a "-",
        // which no name typed by the user can (it is a delimiter). The learn message ("Lrn: "
        // and the learned text) is not one.
        static bool Temporary(string nm)
        {
            return nm.IndexOf('-') >= 0 && !nm.StartsWith("Lrn: ");
        }

/////////////////////////////////////////////////////////////////////////////

// Method to Save All (j = 2) or Restore All (j = 1), nothing for j = 0
// The numbers go to the code file stx, by default <pName>Save.txt in the home directory, the
// history to the history file

        public static void ChkResSav(int j, string stx)
        {
            if(j != 1 && j != 2) return;
            string dataDir = Environment.CurrentDirectory;
            string fName = stx;
            string fileDir = dataDir;
            if(fName == "")
            {
                fName = Global.pName + "Save.txt";
                fileDir = Common.homeDir;
            }
            try
            {
                if(j == 2) SaveAll(fName, fileDir);
                else RestoreAll(fName, fileDir);
            }
            catch(System.Exception exc)
            {
                Common.ReportError("ChkResSav", exc.Message);
            }
            finally
            {
                Directory.SetCurrentDirectory(dataDir);
            }
        }

        // Every named number but temporaries and the learn message ("Lrn: ...") is written as
        // code through FormatN, the top last so that it is the top again after Restore. The file
        // reads in decimal from the start; a matrix is written in decimal, so it gets Base(10)
        // when scalars are being written in another base; the last lines set the bases back.
        static void SaveAll(string fName, string fileDir)
        {
            StreamWriter outF;
            int i, m = 0;

            Common.SaveHist(); // to the home directory
            Directory.SetCurrentDirectory(fileDir);
            if(!Common.ChkWrite(out outF, fName, "")) return;
            bool wB = MultiID.writeBool;
            MultiID.writeBool = false; // No blanks between digit groups in code
            try
            {
                outF.WriteLine("@Echo Off");
                outF.WriteLine("Rem  Save All file of " + Global.title);
                outF.WriteLine("Base(10)");
                for(i = 1; i <= Common.cList + 1; i++)
                {
                    // The top is skipped in its place and written after the last entry
                    int iN = i <= Common.cList ? i : Common.iTop;
                    if((i <= Common.cList && i == Common.iTop) || iN > Common.cList) continue;
                    MultiN x = Common.nList[iN];
                    if(Temporary(x.Nm) || x.Nm.StartsWith("Lrn: ")) continue;
                    if(x.Rs != 0 && MultiID.baseO != 10) outF.WriteLine("Base(10)");
                    XJCalLst.FormatN(outF, x.Nm, x);
                    m++;
                }
                outF.WriteLine();
                outF.WriteLine("BaseI(" + MultiID.baseI + ")");
                outF.WriteLine("BaseO(" + MultiID.baseO + ")");
            }
            finally
            {
                MultiID.writeBool = wB;
                outF.Close();
            }
            if(!Common.quiet) MultiID.WriteLn(m + " named number" + (m == 1 ? "" : "s") + " written to \"" + fName + "\"");
        }

        // Reads the history back and runs the code file. Echo and SaveTop are
        // off while the file runs, so it runs quietly and LastTop comes back as saved.
        static void RestoreAll(string fName, string fileDir)
        {
            Common.RestoreHist();
            Directory.SetCurrentDirectory(fileDir);

            bool eB = Common.echoB, sT = Common.saveTop;
            Common.echoB = false;
            Common.saveTop = false;
            bool ran = Common.RunFile(fName);
            Common.echoB = eB;
            Common.saveTop = sT;
            if(!ran) return;
            if(!Common.quiet) MultiID.WriteDLn("Restored from \"" + fName + "\"");
        }

/////////////////////////////////////////////////////////////////////////////

// Method to read the number in a text file into xI (Read("file"))
// The file holds one number in the input base, optionally signed; blanks, line breaks and the
// "-" that ends a broken line are skipped, and text up to an "=" (as in "A = 12") is dropped.
// Returns false only when the file cannot be opened; a file without a number is an error.

        public static bool ReadFile(string fName, int xI)
        {
            StreamReader inF;
            string dir, line;
            string st = "";
            int nUsed;

            if(!Common.OpenRead(out inF, fName, out dir)) return false;
            try
            {
                while((line = inF.ReadLine()) != null)
                {
                    Common.DelTabs(ref line);
                    if(line.Length > 1 && line.EndsWith("-")) line = line.Substring(0, line.Length - 1);
                    st += line;
                }
            }
            finally
            {
                inF.Close();
            }
            int i = st.LastIndexOf('=');
            if(i >= 0) st = st.Substring(i + 1);
            st = st.Replace(" ", "");
            bool neg = st.StartsWith("-");
            if(neg || st.StartsWith("+")) st = st.Substring(1);
            nUsed = 0;
            if(st != "") ValueN(st, out nUsed, xI);
            if(nUsed == 0 || nUsed < st.Length)
            {
                MultiID.MuWriteErr("Read: no number in file \"" + fName + "\"");
                return true;
            }
            if(neg) Common.ChSN(xI);
            return true;
        }

/////////////////////////////////////////////////////////////////////////////

// Method to supply the log file name: <pName>Log.txt in the current directory for an empty one

        public static void CalLFile(ref string fName)
        {
            if(fName == "") fName = Global.pName + "Log.txt";
        }

/////////////////////////////////////////////////////////////////////////////

// Method to clean up after an exception ended a run: removes the temporaries, resets nesting,
// echo, the number output settings FormatN overrides, and the window title a code file extends

        public static void Cleanup()
        {
            for(int i = Common.cList; i > Common.saveI; i--)
            {
                if(Temporary(Common.nList[i].Nm)) DeleteAt(i);
            }
            Common.nested = 0;
            Common.exX = 0;
            Common.noChange = false;
            Common.echoB = true;
            MultiID.writeBool = true;
            MultiID.nLc = "-" + MultiID.nL;
            Global.objRunForm.Text = Global.title + " - Run";
        }

/////////////////////////////////////////////////////////////////////////////

// Method to decide whether fName (the first argument of the command line) is a code file to run
// True when it names an existing file, in the current directory or else the home directory, as
// Common.RunFile opens it. No default extension is added: a code file may have any extension,
// and a first word such as Fac must not become a file because Fac.txt exists. A name holding a
// blank is returned as Run("name"), since a bare name ends at the first blank. On false fName
// comes back "".

        public static bool GetFName(ref string fName)
        {
            bool found = false;
            if(fName != "")
            {
                try
                {
                    found = File.Exists(fName) ||
                        (Common.homeDir != null && File.Exists(Path.Combine(Common.homeDir, fName)));
                }
                catch(System.Exception) { }
            }
            if(!found)
            {
                fName = "";
                return false;
            }
            if(fName.IndexOf(' ') >= 0) fName = "Run(\"" + fName + "\")";
            return true;
        }
    }
}

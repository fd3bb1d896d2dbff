using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MyNamespace
{
/////////////////////////////////////////////////////////////////////////////

/// <summary>
/// Common class defining global variables and shared methods.
/// </summary>

   public class Common 
   {

// Define some global variables and constants

// Named Numbers (Variables) and constants

      static public int nBern, nEuler; // Nos. of stored Bernoulli and Euler numbers
      public static int maxBern = 10000000, maxEuler = 10000000; // Max nos. of Bernoulli and Euler numbers
      static public MultiSI[] bernD, bernN, euler; // Stored Bernoulli and Euler numbers in MultiSI form
      static public int cList, mList; // Count and Max list of named numbers used
      static public int nMax; // Max index of named number created in calculator in present local list
      static public MultiN[] nList; // Forms list of named numbers

      static public bool aboutUp,  autoD, configUp, echoB, historyUp; // To save state of forms etc.
      static public bool noChange; // Set true on switching to a new command
      static public bool quiet; // "true" = Don't write messages in various circumstances
      static public bool running; // Run state flag
      static public bool saveTop; // "true" means "preserve Top 1 level" in history for possible backup
      static public bool tExitFlag,  tQuitReq; // Requests to exit or quit

// Declaration of component variables

      static public Button runCmdLog; // To point at cmdLog
      static public int comI; // Trace command pointer, 1st selected nest level
      static public int exX, iTop; // Induced command counter, pointer to top named number in nList
      static public int lastTop; // Set after command entered to contain eg. lists, vectors and matrices
      static public int lrnL; // Pointer to current Learn message
      static public int nested; // Command nest level
      static public int saveI; // To prevent deletion of named numbers below here by 'ZERO all'
      static public int selectFilter; // Filter for this selection
      static public int pri; // Current priority
      static public string prSt; // Last command entered by user (before handling)
      static public RichTextBox inS; // Stores cmdLog component pointer
      
// Define some constants

      public static string delim;
      public static string histBak, histFile, homeDir, logFile, oldField, selectFile, selectPath;
      
// Save and comm history arrays
      static public int cComs, iComs, mComs; // Count, index, and max comms in history array
      static public string[] comHL, comPF; // Holds all command lines entered and prefixes for main loop and extensions

      public Common()
      {
         ClearBern();
         ClearEuler();
      }

/////////////////////////////////////////////////////////////////////////////

// Method to run calculator

      public static void RunCalc(string st)
      {
      StreamReader inCF=null;
      
         RunCalc(inCF,st);   
      }

      private static void RunCalc(StreamReader inCF, string st)
      {

// Main execution loop - cycles until st = "" or aborted
// st is the calculator command string read from the current source

// Main variables
      int i, j;
      string iStr, stA, stx;
      bool leaveLoop = false; // Set to leave the loop
      MultiID.muAbort = false;
      
      //Counts commandline nest level
      nested++;

// Commands read from a code file
      bool modComl=inCF!=null;
      if(!modComl) nested=0;
      do
      {
         Calc.TestExpanded();
         noChange = false;
         MultiID.muErr = false; // Clear muError for each new command read from "inCF"
         MultiID.muUnderflow = false; // Clear the underflow flag

            if(modComl)
            {
               ReadCom(inCF, out st); // Get next command
               if(st==null) break;
               if(st!="" && st[0]=='@') BatchOp(ref st); // Look for '@' batch operations
               if(echoB)
               {
                  MultiID.WriteTLn(Prompt()+" "+st); // Write prompt and st to output
                  DoubleSpace();
               }
            }
           else
            {
               if(st=="") break;
               MultiID.WriteTLn(Prompt()+" "+st); // Write prompt and st to output
               DoubleSpace();
            }
         System.GC.Collect();
         if(echoB || !modComl)
         {
            if(MultiID.timeIt)
            {
               long memx=System.GC.GetTotalMemory(false);
               DoubleSpace();
               MultiID.TimeIt("Start of execution, Memory in use = "+memx);
            }
         }

         j = Math.Min(8, st.Length);
         stA = st.Substring(0, j);
         stA = stA.ToUpper();

         if(saveTop && stA != "LX" && stA != "LT" && stA != "LASTTOP=" && stA != "Z" && st != "")
         {
            LFindAdd("LastTop", out lastTop);
            Calc.SetToII(iTop, lastTop);
         }

         prSt = st.Trim(' '); // prSt contains the last used command
         if(!modComl)
         {
         
// Join continued lines: "+" and newline become two spaces, "-" and newline are removed,
// other newlines become spaces
            i = 0;
            while(true)
            {
               i = st.IndexOf("\n", i + 1);
               if(i < 0) break;
               iStr = st.Substring(i - 1, 1);
               if(iStr == "+") ReplaceAt(ref st, i - 1, "  ");
                  else if(iStr == "-")
                     {
                        MultiID.Delete(ref st, i - 1, 2);
                        i -= 2;
                     }
                  else ReplaceAt(ref st, i, ' '); // Change nl to space
            }
         }
         
         i = st.IndexOf("//"); // Start of comment?
         if(i >= 0) st = st.Remove(i, st.Length - i);

// Trim off leading and trailing spaces
         st = st.Trim(' ');

// Command string is not trivial, loop interprets and executes succeeding commands in st 
         while(st != "")
         {
// A command starting with a digit, "(", "+", "-", "=" or an assignment operator applies to the
// top named number: put its name (and "=" unless an assignment) in front
            char chr1 = st[0];
            string str2 = "";
            if(st.Length > 1) str2 = st.Substring(0, 2);
            bool asOper = (chr1 == '=') || Calc.AssignmentOp(str2);
            if(((chr1 >= '0') && (chr1 <= '9') && (chr1 <= MultiID.MaxDig(MultiID.baseI)[0])) || ("(+-=").IndexOf(chr1) >= 0 || asOper)
            {
               if(!asOper) st = "=" + st; // Put an "=" in this case
               st = nList[iTop].Nm + st;
            }

            j = 0; // No Save All or Restore All requested yet
            stx = "";

            if(!BatchOps(ref st) && !SkipLabel(ref st) && !GoToLabel(ref prSt, ref st, inCF) && !Condition(ref st, iTop))
            {
               if(Calc.AProcedure(ref st, ref j, ref stx)) // All procedures
               {
                  Calc.ChkResSav(j, stx);
               }
               else if(!Calc.AFunction(ref st, iTop) && !Calc.Assignment(ref st, ref iTop) && !Calc.Constant(ref st, iTop) && !Calc.Primitive(ref st, iTop))
               {
                  MultiID.WriteTDLn("Unknown operation, Command line discarded: |" + st);
                  st = "";
               }
            }
         
            if(MultiID.muErr)
            {
               ALet("muErr = 1");
               MultiID.muErr = false;
               if(iTop >= saveI)
                 {
                   Calc.ClearN(iTop);
                 }
            }

            MultiID.MuInterrupt();
            if(MultiID.muAbort)
            {
               exX = 0;
               st = "";
               if(iTop >= saveI)
               {
                  Calc.ClearN(iTop);
               }
            }

            if(MultiID.softAbort)
            {
               ALet("softAbort = 1");
               MultiID.softAbort = false;
            }

            st = st.TrimStart(' ', ';');
            if(st == "" && exX > 0) // Induce command
            {
               exX--;
               st="X";
            }
            
            if(iTop <= cList)
            {
               Calc.NormN(iTop);
            }
         
            System.GC.Collect();
         }

      if(echoB || !modComl)
      {
         long memx=System.GC.GetTotalMemory(false);
         MultiID.TimeIt("End of execution, Memory in use = "+memx);
      }

      if(modComl)
      {
         leaveLoop = MultiID.muAbort || (st == null); // Will exit next time around with this true
      }
           
      MultiID.muErr = false;
      if(autoD)
      {
         if(echoB || !modComl)
         {
            DoubleSpace();
            WriteNVLn(nList[iTop]);
         }
      }
      }   while(!(leaveLoop || MultiID.muAbort));

       nested--;

    }


/////////////////////////////////////////////////////////////////////////////

// Method for writing a named number to MultiID.outS with spaces every 10 digits

      public static void WriteNV(MultiN x)
      {
      int totA=0;
      
         SingleSpace();
         Calc.WriteNV(MultiID.outS, null, x, ref totA, 0);
      }

      public static void WriteNV(MultiN x, ref int tot)
      {
      
         Calc.WriteNV(MultiID.outS, null, x, ref tot, 0);
      }

      public static void WriteNV(RichTextBox outB, StreamWriter outF, MultiN x)
      {
      int totA = 0;
      
         SingleSpace();
         Calc.WriteNV(outB, outF, x, ref totA, 0);
      }

      public static void WriteNV(RichTextBox outB, StreamWriter outF, MultiN x, ref int tot)
      {
      
         Calc.WriteNV(outB, outF, x, ref tot, 0);
      }

/////////////////////////////////////////////////////////////////////////////

// Method for writing a named number to MultiID.outS with spaces every 10 digits and a new line

      public static void WriteNVLn(MultiN x)
      {
      int tot = 0;
      
         SingleSpace();
         WriteNVLn(MultiID.outS, null, x, ref tot, 0);
      }
      
      public static void WriteNVLn(RichTextBox outB, StreamWriter outF, MultiN x)
      {
      int totA = 0;
      
         SingleSpace();
         WriteNVLn(outB, outF, x, ref totA, 0);
      }

      public static void WriteNVLn(RichTextBox outB, StreamWriter outF, MultiN x, ref int tot, int width)
      {
      
         Calc.WriteNV(outB, outF, x, ref tot, width);
         MultiID.WriteLn(outB, outF);
         tot = 0; // past this point
      }

/////////////////////////////////////////////////////////////////////////////

      public static void SingleSpace()
      {
      
         SingleSpace(MultiID.outS);
      }

      public static void SingleSpace(RichTextBox outB)
      {
      int n = outB.Text.Length;
      string st;
      
         if(n>0)
         {
            st=outB.Text.Substring(n-1);
            if(st!="\n") MultiID.WriteLn(outB, null); // End the current line
         }
      }
         
      public static void DoubleSpace(RichTextBox outB)
      {
      int n = outB.Text.Length;
      string stA, stB;
      
         if(n>0)
         {
            stA=outB.Text.Substring(n-1);
            if(stA!="\n" || n==1) MultiID.WriteLn(outB, null); // End the current line
            stB=outB.Text.Substring(outB.Text.Length-2);
            if(stB!="\n\n") MultiID.WriteLn(outB, null); // Add a blank line
         }
      }
         
      public static void DoubleSpace()
      {
      
         DoubleSpace(MultiID.outS);
      }

/////////////////////////////////////////////////////////////////////////////

// Method for making prompt

      private static string Prompt()
      {
      string pr2, stx;
            
         DoubleSpace();
         if(MultiID.baseI != 10) pr2 = " (base " + MultiID.baseI.ToString() + "):";
            else pr2 = ":";
         
         if(nested == 0) stx = "Command" + pr2;
            else stx = "Command" + nested.ToString() + pr2;
         return stx;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to handle 'if' condition, returns true if a condition was found

      public static bool Condition(ref string st, int zI)
      {

      int i, j;
      string fld, st1, stx;
      bool condTrue;
      int tI;
      bool done;

// Initialize by reading field from st
         fld = GetField(ref st);
         if(fld != "IF") return false;
         DelNPBls(ref st, 2); // Remove the field and any following blanks

// Execute the test expression
         InitNAdd(1, "Condition-tI", out tI); // Test field
         if(!Calc.Expression(ref st, tI))
         {
            ReportSin("Expression expected: (IF |", ref st);
            LDelete(tI); // Remove tested expression element
            return true;
         }

// Find whether test expression is zero or not
         condTrue = !ZTestN(tI);
                  
// Check next field in st for "then" option
         fld = GetField(ref st);
         if(fld == "THEN")     // Remove any 'then'
         {
            DelNPBls(ref st, 4);
         }

// Now for next command(s) for either then or else
         st1 = "";
         done = false;
         while(st != "" && !done)
         {
            if(DeleteComment(ref st, out stx))
            {
               st1 = st1 + stx;
               continue;
            }
            fld = GetField(ref st);
            if(fld == "ELSE")      // Check for "else"
            {
               done = true;
               DelNPBls(ref st, 4);
            }
            else
            {
               j = fld.Length + 1;
               if(st.Length >= j && st[j - 1] == '\"')
               {
                  i = st.IndexOf("\"", j) + 1;
                  if(i > 0) j = i;
                  else j = st.Length;
               }
               if(j > st.Length) j = st.Length;
               st1 = st1 + st.Substring(0, j);
               DelNPBls(ref st, j);
            }
         }

// On  exit "st1" holds the commands before any "else" and "st" those after it;
//   if the test is nonzero the commands before "else" are the ones executed
            if(condTrue) st = st1;

      LDelete(tI); // Remove tested expression element

      return true;

      }

      public static void LDelete(string st)
      {
         int i;

         LFind(st, out i);
         LDelete(i);
      }

      public static void LDelete(int zI)
      {
         int i;

         if(zI > cList || zI <= saveI) return;
         for(i = zI; i < cList; i++) nList[i] = nList[i + 1]; // Copy named numbers
         nList[cList] = null; // Remove unused list element
         cList--;
      }

      public static void InitN(int nMaxI, string nm, int zI)
      {
         nList[zI] = new MultiN(nMaxI, nm);
      }

      public static void InitNAdd(int nMaxI, string nm, out int zI)
      {

      if(cList == mList)
         {
            MultiID.MuWriteErr("InitNAdd: Named Number List Overflowed");
            zI = 0;
            return;
         }
         cList++;
         zI=cList;
         InitN(nMaxI, nm, zI);
      }

// Method to test a number for being positive zero

      public static bool ZTestN(int zI)
      {
      
         if(nList[zI].N != 1 || nList[zI].V[0] != 0) return false;
         
// Number is a positive zero, set the flag
         nList[zI].S = false;
            
         return true;
      }

// Method to flip the sign of a named number

      public static void ChSN(int zI)
      {
      
         if(!ZTestN(zI)) nList[zI].S = !nList[zI].S;
      }

// Method to enter a named number given as digits in st
// Numbers are assumed to be represented in the present base

      public static void EnterN(ref string st, int zI)
      {
      int i;
      
         Calc.ValueN(st, out i, zI);
         DelNPBls(ref st, i);
      }

// Method to determine if first field in "st" is a comment and delete if so
      public static bool DeleteComment(ref string st, out string stCom)
      {
      int k;
      string stB, fld;

         stCom = "";
         if(st[0] == '\"') // Break out any comment
         {
            k = st.IndexOf("\"", 1) + 1;
            if(k == 0) k = st.Length;
            stCom = st.Substring(0, k);
            DelNPBls(ref st, k);
            return true;
         }

// Check for Echo or Pause command
         fld = GetField(ref st);
         k = fld.Length + 1;
         if(st.Length < k)
         {
            stB = "=";
         }
         else
         {
            stB = st.Substring(k - 1, 1);
         }
         if(fld == "ECHO" || fld == "PAUSE" || fld == "REM")
         {
            st = "";
            noChange = false;
            return true;
         }
// Check field is not an X for Exit or Induce command
         if(fld == "X" && stB != "=" && stB != ":" && stB != ")")
         {
            st = "";
            noChange = false;
            return true;
         }
         return false;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to do a '@' batch operation, returns false if not one

      public static bool BatchOp(ref string st)
      {

      string tx, fld, fld2;
      int n;

      fld = GetField(ref st);

// Test that the last character in field is '@' with or without blanks following
      if(fld != "") return false; // A '@' will be at start of 'st' and it will not be part of any GetField string yet
      n = st.Length;
      tx = st.Substring(0, Math.Min(6, n));
      tx = tx.ToUpper();
      if(n > 5 && inDelim(tx[5])) ReplaceAt(ref tx, 5, ' ');

      if(tx != "@ECHO " && tx != "@ECHO") return false;

      DelNPBls(ref st, 5);
      fld2 = GetField(ref st);
      if(fld2 == "OFF" && st.Length == 3)
      {
// Set echoB false
         echoB = false;
      }
      if(fld2 == "ON" && st.Length == 2)
      {
// Set echoB true
         echoB = true;
      }
      st = "";
      return true;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to find and do a Echo or Pause operation, returns false if not one

      public static bool BatchOps(ref string st)
      {
      string fld1, fld2;

         if(BatchOp(ref st)) return true;

         fld1 = GetField(ref st);
         if(fld1 == "ECHO")
         {
            DelNPBls(ref st, 4);
            fld2 = GetField(ref st);
            if(fld2 == "OFF" && st.Length == 3)
            {
               echoB = false;
            }
            else if(fld2 == "ON" && st.Length == 2)
            {
               echoB = true;
            }
            else if(echoB)
            {
               MultiID.WriteTLn2(st);
            }
         }
         else if(fld1 == "PAUSE")
         {
            Global.objRunForm.WaitForPause();
         }
         else if(fld1 != "REM")
         {
            return false;
         }
         
         st = "";
         return true;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to skip a label if one exists

      public static bool SkipLabel(ref string st)
      {
      string fld1;
      int j;

         fld1 = GetField(ref st);
         j = fld1.Length;
         if(j < st.Length && st[j] == ':') // Found label
         {
            DelNPBls(ref st, j + 1); // Skip any blanks as well
            MultiID.ADiag("Label skipped = " + fld1 + ":");
            return true; // That's it
         }
      return false;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to do a "GoTo" or "GoUpTo" operation, returns false if not the command

      public static bool GoToLabel(ref string prSt, ref string st, StreamReader inCF)
      {

      bool goUp, labelFound;
      string fld1;
      string labelName;
      bool modComl=inCF!=null;

// Test commands
	 fld1 = GetField(ref st);
         if(fld1 != "GOTO" && fld1 != "GOUPTO") return false; // Not so, carry on

// Continue GoTo or GoUpTo
         goUp = (fld1 != "GOTO");
         if(goUp) DelNPBls(ref st, 6); // Remove the field and any following blanks
            else DelNPBls(ref st, 4);

// Get the go to field
         labelName = GetField(ref st);

// If goUpTo, first restore st to prSt
      if(goUp) st = prSt; // Restore preceding command skipping any nesting

// User has entered "goto label" or "goUpTo label",
      LookLabel(ref st, labelName, out labelFound);
      if(labelFound) return true;

// GoTo label not found on command line
      if(!modComl) return true; // Forget it, no more command string

// Get next command line in inCF provided this file is open
      if(goUp)
      {
         inCF.BaseStream.Seek(0, SeekOrigin.Begin); // Rewind the file
         inCF.DiscardBufferedData();
         if(!quiet) MultiID.WriteTLn("Rewinding code file");
      }

      do // Endless loop until a new nonblank command line
      {
         st=inCF.ReadLine();
         if(st==null) // End of the input data
         {
            st="";
            break;
         }
         DelTabs(ref st);
         LookLabel(ref st, labelName, out labelFound);
         if(labelFound) return true;
         MultiID.MuInterrupt();
      }   while(!MultiID.muAbort);

      return true;
      }
/////////////////////////////////////////////////////////////////////////////

// Method to find Label in all command strings of a file, limited to comments

      public static void LookLabel(ref string st, string label1, out bool findLabel)
      {
      string  cFld, fld;
      int k;
	 
      findLabel = false;
      while(st != "")
         {
            if(!DeleteComment(ref st, out cFld))
            {
               noChange = false; // "use field" functions have been bypassed at this point
               fld = GetField(ref st); // Know this is not a comment now
               k = fld.Length;
               if(st.Length > k && st[k] == ':') // Found label
               {
                  DelNPBls(ref st, k + 1);
                  if(label1 == fld) // Found label and sublabel
                  {
                     if(echoB) MultiID.WriteTLn2("Went to " + label1 + ": " + st);
                     findLabel = true;
                     return; // That's it
                  }
               }
               else
               {
                  DelNPBls(ref st, k+1);
               }
            }
	 }
      return;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to open a file for reading, trying the current and then the home directory

// Returns TRUE if file open for read completed OK. Need to close when all done.
//          FALSE if file open for read failed

      public static bool OpenRead(out StreamReader inF, string fName, out string dir)
      {
      string stEx;
      string stExHome = "";
      string dataDir;
      
      
         dataDir=System.Environment.CurrentDirectory.ToString();
         if(!quiet) DoubleSpace();
         dir = dataDir;
         inF = null;

// Try to open file for reading in the current directory
         if(OpenReadFile(out inF, fName, out stEx))
         {
            if(!quiet)
            {
               MultiID.WriteDLn("File \"" + fName + "\" opened for reading");
               WCurDir(fName);
            }
            return true;
         }

// First attempt has failed, try the home directory if different
         if(dataDir != homeDir)
         {
            dir = homeDir;
            System.IO.Directory.SetCurrentDirectory(homeDir);
            if(OpenReadFile(out inF, fName, out stExHome)) // File exists
            {
               if(!quiet)
               {
                  MultiID.WriteLn("File \"" + fName + "\" opened for reading");
                  WCurDir(fName);
               }
               System.IO.Directory.SetCurrentDirectory(dataDir);
               return true; // Open succeeded
            }
            else System.IO.Directory.SetCurrentDirectory(dataDir);
         }
         
// All attempts are failed, report and return FALSE
         dir="";

         MultiID.WriteLn("Cannot open file \"" + fName + "\" for input");
         MultiID.WriteTLn("Not in current directory " + dataDir);
         ReportError("OpenRead", stEx);
         if(dataDir != homeDir)
         {
            MultiID.WriteTLn("Not in home directory " + homeDir);
            ReportError("OpenRead", stExHome);
         }
         return false;
      }
      public static bool OpenReadFile(out StreamReader inF,  string fName, out string stEx)
      {

         inF = null;
         stEx="";
         try
         {
            inF = new StreamReader(fName);
            return true;
         }
         catch(System.Exception exc)
         {
            stEx = exc.Message.ToString();
            return false;
         }
      }

/////////////////////////////////////////////////////////////////////////////

// Method to open a file for writing

// Returns TRUE if file open for writing completed OK. Need to close when all done.
//          FALSE if file open for writing failed

      public static bool OpenWrite(out StreamWriter outF, string fName)
      {
      outF = null;
      
         try
         {
// Create and open new file; an open error is reported below
            outF = new StreamWriter(fName, false, System.Text.Encoding.ASCII);
            if(!quiet)
            {
               MultiID.WriteDLn("File \"" + fName + "\" opened for writing");
               WCurDir(fName);
            }
            return true;
         }
         catch(System.Exception exc)
         {
            MultiID.WriteDLn("Cannot open file \"" + fName + "\" for output");
            WCurDir(fName);
            ReportError("OpenWrite", exc.Message);
            return false;
         }
      }

// Method to chk file for writing and provide error message before returning

// Returns TRUE if write file is ready, FALSE if fail or abort

      public static bool ChkWrite(out StreamWriter outF, string fName, string st)
      {

// Try to open write file
      if(!OpenWrite(out outF, fName))
      {
// Open of write file failed
         if(MakeReady() == System.Windows.Forms.DialogResult.OK)
            {
               if(!OpenWrite(out outF, fName)) // Try opening again
               {
                  MultiID.WriteLn("Aborting file write...");
                  return false; // Failed for 2nd time
               }
            }
            else
            {
               MultiID.WriteLn("Aborting file write...");
               return false; // Aborted by operator
            }
      }
      if(!quiet) MultiID.WriteTLn("Writing file \"" + fName + "\"" + st);
      return true;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to open a file for appending

// Returns TRUE if file open for writing completed OK. Need to close when done with outF
//         FALSE if file open for writing failed

      public static bool OpenAppend(ref StreamWriter outF, string fName)
      {

         try
         {
// Open the existing file for appending
            outF =  new StreamWriter(fName, true, System.Text.Encoding.ASCII);
            return true;
         }
         catch(System.Exception exc)
         {
            MultiID.WriteDLn("Cannot open file \"" + fName + "\" for output");
            WCurDir(fName);
            ReportError("OpenAppend", exc.Message);
            return false;
         }
      }

// Method to chk file for writing and provide error message before returning

// Returns TRUE if file is ready, FALSE if fail or abort

      public static bool ChkAppend(ref StreamWriter outF, string fName)
      {

      if(!OpenAppend(ref outF, fName)) // First attempt
      {
         if(MakeReady() == System.Windows.Forms.DialogResult.OK)
         {
            if(!OpenAppend(ref outF, fName))
            {
               MultiID.WriteLn("Aborting file write...");
               return false; // Failed for 2nd time
            }
         }
         else
         {
            MultiID.WriteLn("Aborting file write...");
            return false; // Aborted by operator
         }
      }
      return true;
      }

// Method to report error

// Sets muErr and, if there is a message and error reporting is on, writes who and the message

      public static void ReportError(string who, string errorMessage)
      {

         System.GC.Collect();
         MultiID.muErr = true;
         if(errorMessage == "") return;          // No error message, carry on

         if(MultiID.muErrRep)
         {
            MultiID.WriteTLn(who + ": " + errorMessage);
         }
     }

// Method to "pause" and write query whether ready for Cancel or try again

// Returns DialogResult.OK if Try again, otherwise returns CANCEL

      public static System.Windows.Forms.DialogResult MakeReady()
      {
         System.Windows.Forms.DialogResult selected = System.Windows.Forms.MessageBox.Show(Global.pName + ": Make file/drive ready and click \"OK\"\n" +
           StringOf(29, " ") + "or \"Cancel\"", Global.title, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Exclamation);
            
         if(selected != System.Windows.Forms.DialogResult.OK) MultiID.WriteLn("I/O operation aborted by operator!");
         return selected;
      }

// Method to read numbers from input file to xI

      public static void CalReadN(string fName, int xI)
      {

      if(!Calc.ReadFile(fName, xI))
      {
         if(MakeReady() == System.Windows.Forms.DialogResult.OK) // Try once more
         {
            if(!Calc.ReadFile(fName, xI))
            {
               MultiID.WriteLn("Aborting file input...");
            }
         }
      }
      }

/////////////////////////////////////////////////////////////////////////////

// Method to change the current directory to the one named in st

      public static void ChangeDir(ref string st)
      {
      string fName, dataDir;

         if(st.Length == 0) st = "\"";
         fName = FileNm(ref st);
         dataDir="";
         try
         {
            if(!quiet) DoubleSpace();
            dataDir = System.Environment.CurrentDirectory.ToString();
            if(fName == dataDir) fName = ""; // No change is needed
            if(fName != "")
            {
               System.IO.Directory.SetCurrentDirectory(fName);
            }
         }
         catch { MultiID.WriteLn("Path not found!"); }
         finally
         {
            if(!quiet)
            {
               if(System.Environment.CurrentDirectory.ToString() != dataDir)
               {
                  MultiID.WriteTLn("Directory changed to \"" + System.Environment.CurrentDirectory.ToString() + '"');
               }
               else
               {
                  MultiID.WriteTLn("Directory not changed \"" + System.Environment.CurrentDirectory.ToString() + '"');
               }
               MultiID.WriteTLn("Home directory is \"" + homeDir + '"');
            }
         }
      }

/////////////////////////////////////////////////////////////////////////////

// Method to take first file name in st and return os filename

      public static string FileNm(ref string st)
      {
      if(st.Length == 0) return "";
         int k = st.IndexOf("\"", 1);
         if(k <= 0) k = st.Length;
         string stx = st.Substring(1, k-1);
         DelNPBls(ref st, k);
         return stx;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to toggle log file, logg, on and off

      public static void ToggleLogg()
      {
      DateTimePicker lggD = new DateTimePicker();
      string timeStamp=lggD.Value.ToString();
      string logMsg;
      if(!quiet) DoubleSpace();
      if(MultiID.logg) // Close and reset to off
      {
         logMsg = "Log file \"" + logFile + "\" Closed " + timeStamp;
         if(!quiet)
            {
               MultiID.WriteLn(logMsg);
               // True new line
               MultiID.outL.WriteLine();
            }
            MultiID.outL.Close();
            logFile = "";
            MultiID.logg = false;
      }
      else // Open and set to on
      {
         Calc.CalLFile(ref logFile);
         if(!ChkAppend(ref MultiID.outL, logFile))
         {
            logFile = "";
            return;
         }
         MultiID.logg = true;
         logMsg = "Log file \"" + logFile + "\" Opened for Append " + timeStamp;
         if(!quiet)
         {
            MultiID.WriteDLn(logMsg);
            WCurDir(logFile);
            MultiID.outL.WriteLine(Global.title + ", " + Global.version);
            if(Global.system != "") MultiID.outL.WriteLine("Run on: " + Global.system);
         }
      }
// Update the caption to show the logging state
      Global.objRunForm.SetLogCaption();
}

///////////////////////////////////////////////////////////////////////////
/// 
// Method to look up name in List, returns zI > 0 if found

      public static void LFind(string name, out int zI)
      {
      int i = cList;
      string ulName;


      name = name.ToUpper();
      zI = 0;
      while(i != 0)
      {
         ulName = nList[i].Nm;
         ulName=ulName.ToUpper();
         if(ulName == name)
         {
            zI = i;
            i = 0;
         }
         else i--;
      }
      }

// Method to look up name in List, adds name if not present, return zI <> 0

      public static void LFindAdd(string name, out int zI)
      {
      int i;
      
      LFind(name, out i);
      if(i == 0) // Add this named number to list
      {
         if(cList == mList)
         {
            MultiID.MuWriteErr("LFindAdd: Named Number List Overflowed");
            zI = 0;
            return;
         }
         cList++;
         i=cList;
         InitN(1, name, i);
      }
      zI=i;
      }

// Method to delete optional tabs at start, end and surrounding opcodes

      public static void DelTabs(ref string st)
      {
      int i=-1;

// Get rid of internal tabs first
         st=st.Replace("\t", " ");
         do
          {
             i = st.IndexOf('\t',(i+1));
             if(i >= 0) ReplaceAt(ref st, i, ' ');
          }
         while(i >= 0);

// Trim off leading and trailing spaces and tabs
         st = st.Trim();
         noChange = false;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to change history size array, "0" or unchanging returns without change

      public static void ReSizeHist(int newMax)
      {
      int i, j;
      string[] stCom;
      string[] stPrefix;

// Nothing to do?
      if(newMax == mComs || newMax < 1)
      {
         if(!quiet) MultiID.WriteDLn("Max commands in history not changed from " + mComs);
         return;
      }

// Something to do
      j = cComs - newMax;
      if(j < 0) j = 0;

      cComs = Math.Min(cComs, newMax); // Initially largest value with no change unless newMax < present cComs
      stCom = new string[cComs + 1]; // For the new history
      stPrefix = new string[cComs + 1]; // For the new history prefix
      iComs = cComs;
      for(i = 1; i <= cComs; i++)
      {
         stCom[i] = comHL[i + j];
         stPrefix[i] = comPF[i + j];
      }

      comHL = new string[newMax + 1]; // Change history to correct size
      comPF = new string[newMax + 1]; // including prefixes
      for(i = 1; i <= cComs; i++)
      {
         comHL[i] = stCom[i];
         comPF[i] = stPrefix[i];
      }
      
      if(!quiet) MultiID.WriteDLn("Max commands in history changed from " + mComs + " to " + newMax);
      mComs = newMax;
      }

// Method to clear storage of Bernoulli numbers

      public static void ClearBern()
      {
         if(nBern != 0 && !quiet)
         {
            MultiID.WriteDLn("Bernoulli number storage cleared");
            RunForm.FocusBothUs();
         }
         nBern = 0;
         bernN = new MultiSI[0];
         bernD = new MultiSI[0];
      }

// Method to clear storage of Euler numbers

      public static void ClearEuler()
      {
         if(nEuler != 0 && !quiet)
         {
            MultiID.WriteDLn("Euler number storage cleared");
            RunForm.FocusBothUs();
         }
         nEuler = 0;
         euler = new MultiSI[0];
      }

// Method to clear history storage

      public static void ClearHist()
      {
         cComs = 0; // No commands or entries in the history
         comHL = new string[mComs + 1];
         comPF = new string[mComs + 1];
         if(!quiet)
         {
            MultiID.WriteDLn("Command history cleared");
            RunForm.FocusBothUs();
         }
      }

// Method to clear log file

      public static void ClearLog()
      {
      DateTimePicker lggD=new DateTimePicker();
      string timeStamp=lggD.Value.ToString();
      bool wasLogging=MultiID.logg;

         if(!quiet) DoubleSpace();
         string logMsg;
         if(MultiID.logg) // Close and reset to off
         {
            logMsg = "Log file \"" + logFile + "\" Closed " + timeStamp;
            if(!quiet)
            {
               MultiID.WriteLn(logMsg);
// True new line
               MultiID.outL.WriteLine();
            }
            MultiID.WriteLn(null, MultiID.outL);
            MultiID.outL.Close();
            MultiID.logg = false;
         }
         logFile="";

// Get the log file name and open the file afresh for writing
         Calc.CalLFile(ref logFile);
         if(!ChkWrite(out MultiID.outL, logFile, ""))
         {
            return;
         }
// Opened file for output OK
         MultiID.logg = true;
         logMsg = "Log file \"" + logFile + "\" Cleared " + timeStamp;
         if(!quiet)
         {
            MultiID.WriteLn(logMsg);
            WCurDir(logFile);
            MultiID.outL.WriteLine(Global.title + ", " + Global.version);
            if(Global.system != "") MultiID.outL.WriteLine("Run on: " + Global.system);
            MultiID.WriteLn(); // New line
         }
         else
         {
            MultiID.outL.WriteLine(logMsg);
            MultiID.outL.WriteLine(Global.title + ", " + Global.version);
            if(Global.system != "") MultiID.outL.WriteLine("Run on: " + Global.system);
            MultiID.outL.WriteLine();
         }
         if(!wasLogging)
         {
            MultiID.outL.Close();
            MultiID.logg = false;
            logFile="";
         }
      }
/////////////////////////////////////////////////////////////////////////////

// Method to contain comline additions to history

      public static void AddCom(string st, string sP)
      {
      int i;
      bool found = false;

      if(st == "") return;

// Look for this command in history and remove if found
      for(i = cComs; i >= 1; i--) // Search backwards
      {
         if(st == comHL[i]) // Found it
         {
            found = true;
            sP = comPF[i];
            for(; i < cComs; i++)
            {
               comHL[i] = comHL[i + 1];
               comPF[i] = comPF[i + 1];
            }
            break;
         }
      }

// New command line
      if(!found)
      {
         cComs++;
         if(cComs > mComs)
         {
            cComs = mComs;
            for(i = 1; i < cComs; i++)
            {
               comHL[i] = comHL[i + 1];
               comPF[i] = comPF[i + 1];
            }
         }
      }

// Now place the command string at the end of run list for history
      comHL[cComs] = st;
      comPF[cComs] = sP;
      iComs = cComs;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to restore comms in history from the history file

      public static void RestoreHist()
      {
      string st="";
      string stx="";
      string c1;
      int j, m=0;
      StreamReader hisF=null;
      string dir;
      
      if(!quiet) DoubleSpace();
      if(!OpenRead(out hisF, histFile, out dir)) return;
      if(!quiet) MultiID.Write("Reading Commands from History file - Begin ... ");

      try
      {
         while(((st=hisF.ReadLine())!=null) && st.IndexOf("1: ")==-1);
            while(st!=null && cComs <= comHL.GetUpperBound(0))
            {
               c1=st.Substring(0,1); // Prefix of the command
               stx="";
               j = st.IndexOf(" ", 1);
               st=st.Substring(j+1);
               bool endOfEntry=false;
               do // Read the command lines
               {
                  if(stx!="") stx+="\n";
                  stx+=st;
                  st=hisF.ReadLine();
                  if(st!=null && st.Length>3 && st.Substring(0,4)=="----")
                     endOfEntry=true;
               } while(st!=null && !endOfEntry);
               if(st!=null)
               {
                  AddCom(stx, c1);
                  m++;
                  st="";
                  stx="";
                  st=hisF.ReadLine(); // next block of commands
               }
            }

         if(!quiet)
         {
            MultiID.WriteLn("End");
            MultiID.Write(m + " Command");
            if(m != 1) MultiID.Write("s");
            MultiID.WriteLn(" read from History file, " + cComs + " total");
            }
      }
      catch (System.Exception exc)
      {
         ReportError("RestoreHist", exc.Message);
         MultiID.WriteLn("Aborted");
         MultiID.WriteLn("File is corrupted: \"" + histFile + '"');
      }
      finally
      {
         if(hisF != null)
         {
            hisF.Close();
            RunForm.FocusBothUs();
         }
      }  
}

/////////////////////////////////////////////////////////////////////////////

// Method to save commands in history

      public static void SaveHist()
      {
      int i;
      
         DoubleSpace();
         string rootData=System.Environment.CurrentDirectory.ToString();
         System.IO.Directory.SetCurrentDirectory(homeDir);
         DateTimePicker tempDate=new DateTimePicker();
                  string timeStamp=tempDate.Value.ToString();

// Back up any previous history file

         StreamWriter hisOF=null;
         System.IO.FileInfo outFile;
         System.IO.FileInfo backFile;
         try
         {
            outFile = new System.IO.FileInfo(histFile);
            backFile = new System.IO.FileInfo(histBak);
            if(outFile.Exists)
            {
               backFile.Delete();
               outFile.MoveTo(histBak);
            }
         }
         catch(System.Exception exc)
         {
            ReportError("SaveHist", exc.Message);
         }
         
// Now write history file

      try
      {
         hisOF = new StreamWriter(histFile);
         if(!quiet)
         {
            MultiID.WriteDLn("File " + histFile + " opened for writing");
            WCurDir(histFile);
            MultiID.Write("Writing all Commands to History file - Begin ... ");
         }
         hisOF.WriteLine("History of Command Input - " + timeStamp);
         hisOF.WriteLine(Global.title + ", " + Global.version);
         if(Global.system != "") hisOF.WriteLine("Run on: " + Global.system);
         hisOF.WriteLine("");

         for(i = 1; i <= cComs; i++)
         {
            hisOF.WriteLine(comPF[i]+i.ToString()+": "+comHL[i]);
            hisOF.WriteLine(StringOf(40, "-"));
         }

         hisOF.WriteLine("End of file " + histFile);
         if(!quiet)
         {
            MultiID.WriteLn("End");
            MultiID.Write(cComs + " Command");
            if(cComs != 1) MultiID.Write("s");
            MultiID.WriteLn(" written to History file");
         }
      }
      catch(System.Exception exc)
      {
         ReportError("SaveHist", exc.Message);
      }
      finally
      {
         System.IO.Directory.SetCurrentDirectory(rootData);
         if(hisOF != null)
         {
            hisOF.Close();
            RunForm.FocusBothUs();
         }
      }
      }

/////////////////////////////////////////////////////////////////////////////

// Method to strip unwanted file extensions

      public static void FixFName(ref string fName, string ext)
      {
      int i,j;

         fName=fName.Trim(' ');
// Delete anything after a space in the filename
         i = fName.IndexOf(" ");
         if(i >= 0) fName = fName.Substring(0, i);

// Delete any dot at end of filename
         fName = fName.TrimEnd('.');
         if(fName == "") return;

// Add extension but only if no dot in filename
         j=fName.LastIndexOf("\\");
         i = fName.IndexOf('.', j+1);
         if(i < 0 && ext != "") fName = fName + "." + ext;

// Cut the name at any ":." or "\." (an extension with no file name before it)
         i = fName.IndexOf(":.");
         if(i < 0) i = fName.IndexOf("\\.");
         if(i >= 0) fName = fName.Substring(0, i);
      }

/////////////////////////////////////////////////////////////////////////////

// Method to display current directory

      public static void WCurDir(string fName)
      {
      string curDir=System.IO.Directory.GetCurrentDirectory();
      if(curDir.Substring(curDir.Length - 1) != "\\")
      {
         curDir += "\\";
      }
      if(fName.Length > 1 && fName[1] == ':')
      {
         MultiID.WriteTLn("Directory name = \"" + curDir + '"');
         return;
      }
      MultiID.WriteTLn("Full name = \"" + curDir + fName + "\"");
      }

/////////////////////////////////////////////////////////////////////////////

// Method - executes the assignment in "st"

      public static void ALet(string st)
      {
      
      int i=0;

         st=st.Trim();
         Calc.Assignment(ref st, ref i);
      }

//////////////////////////////////////////////////////////////////

// Method to read next command in command file

      public static void ReadCom(StreamReader inCF, out string st)
      {
      string st1, st2;
      char ch;
      bool readOn;
      string prevEntry = " ";

      st = "";
      try
      {
         do
         {
           readOn = false;
           st1=inCF.ReadLine();
           if(st1==null) 
           {
              st = null;
              return;
           }
// Remove tabs
           DelTabs(ref st1);

// Check for '+' or '-' at end of line
           if(st1.Length > 0) ch = st1[st1.Length - 1];
            else ch = ' ';
           if(ch == '+' || ch == '-')
           {
              readOn = true;
  	      ReplaceAt(ref st1, st1.Length - 1, ' ');
              st1 = st1.TrimEnd(' ');
           }

// Check for delimiters around st1 and st
           st2 = " ";
           if(st1 == "") st2 = "";
              else if(inDelim(st1[0])) st2 = "";
                 else if(st == "") st2 = "";
                    else if(inDelim(st[st.Length - 1])) st2 = "";

           if(st2 == " ") st2 = prevEntry;
           if(ch == '+') prevEntry = " ";
            else prevEntry = "";

// Assemble st from input lines
           if(st == "") st = st1;
              else st = st + st2 + st1;

         }  while(readOn);
      }
      catch { st=null; return; }
   }

/////////////////////////////////////////////////////////////////////////////

// Method tests for set of special ascii delimters

      public static bool inDelim(char ch)
      {
          int j, k = delim.Length;
          char ch1;
          for(j = 0; j < k; j++)
          {
              ch1 = delim[j];
              if(ch1 == ch) return true;
          }
          return false;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to delete the first n characters of st and any blanks that follow

      public static void DelNPBls(ref string st, int n)
      {
      noChange = false;
      if(n >= st.Length)
      {
         st="";
         return;
      }
      st=st.Substring(n).TrimStart(' ');
      return;
   }

/////////////////////////////////////////////////////////////////////////////

// Method to report syntax errors and kill off the command line

      public static void ReportSin(string message, ref string st)
      {

      if(!MultiID.muErr) MultiID.WriteTDLn(message + st);
      MultiID.muErr = true;
      st = "";
      }

/////////////////////////////////////////////////////////////////////////////

// Returns next syntactic element (field), if any, in "st"

      public static string GetField(ref string st)
      {
      int i, j;

// Return the previous field if st is unchanged
         if(noChange) return oldField;

         noChange=true;

         int n=st.Length;
         if(n == 0)
         {
           oldField="";
           return oldField;
         }
// Find first occurrence of a delimiter or a blank
         i = 0;
         while(i < n && (st[i] != ' ' && !inDelim(st[i]))) i++;

         oldField = st.Substring(0, i);
         oldField = oldField.ToUpper();

// Nothing to delete unless the field is followed by a blank
         if(i >= n || st[i] != ' ') return oldField; // Nothing to delete
         j=i+1;
// Delete excess spaces before any delimiter found
         while(j<n && st[j]==' ') j++;
         if(j<n && !inDelim(st[j])) j--;

         MultiID.Delete(ref st, i,  j - i);
      return oldField;
   }

/////////////////////////////////////////////////////////////////////////////

// Method to run a file and update title

      public static bool RunFile(string fName)
      {
      if(fName.Length == 0) return false;
      
      StreamReader tempF;
      string st, dir;
      
      if(!OpenRead(out tempF, fName, out dir))
         {
            return false;
         }
// File exists
      if(!quiet) MultiID.WriteLn("Running code file \"" + fName + '"');
// Adjust title and start running
      Global.objRunForm.AddToTitle(" \"" + fName + "\"");
      st = "";
      try
      {
         RunCalc(tempF, st); // Everything is contained in the files without any command line parameters
      }
// After X (end of file), or an error
      finally
      {
         tempF.Close();
      }
      noChange=false;
      if(!quiet) MultiID.WriteDLn("File \"" + fName + "\" closed");
      Global.objRunForm.DelFromTitle(" \"" + fName + "\"");

      return true;
   }

/////////////////////////////////////////////////////////////////////////////

// Method to store or recall the "Lrn:" learn message

      public static void CalExLrn(ref string st)
      {
         string lrnStA;
         int i;
         
         i=st.Length;
         ReplaceAt(ref st, 0, ' ');
         st=st.TrimStart(' ');
         lrnStA = "Lrn: " + st;

         if(lrnL == 0)
         {
// Creating "lrnL" for the first time
            InitNAdd(1, lrnStA, out lrnL);
            st=" ";
            return;
         }
         if(i>1)
         {
            nList[lrnL].Nm = lrnStA;
            st=" ";
         }
         else
         {
            st=nList[lrnL].Nm.Substring(4);
            DoubleSpace();
            MultiID.WriteTLn2(nList[lrnL].Nm);
            prSt = st.Trim(' '); // prSt contains the last used command
            AddCom(st.Substring(1), " ");
            if(st == " X" || st == " X") st=" ";
         }
      }

// Method to accept, copy and display delimited Lrn: messages

      public static void CalDLrn(ref string st)
      {
         st=" "+st.Substring(1);
         // Learn message
         if(lrnL != 0)
         {
            AddCom(nList[lrnL].Nm.Substring(5), " ");
            DoubleSpace();
            MultiID.WriteTLn(nList[lrnL].Nm);
         }
      }

//////////////////////////////////////////////////////////////////

// Methods to overwrite the characters of oldS from position i with newS, or the character at i with ch

      public static void ReplaceAt(ref string oldS, int i, string newS)
      {
         oldS = oldS.Substring(0, i) + newS + oldS.Substring(i + newS.Length);
   }

      public static void ReplaceAt(ref string oldS, int i, char ch)
      {
         oldS = oldS.Substring(0,i)+ch+oldS.Substring(i+1);
      }

/////////////////////////////////////////////////////////////////////////////

// Method to return a string containing n specified strings

      public static string StringOf(int n, string stIn)
      {
      string tst = "";
         for(int i=0;i<n;i++) tst+=stIn;
      return tst;
      }

/////////////////////////////////////////////////////////////////////////////

// Method to display priority

      public static void DisplayPriority()
      {
      string priS = System.Threading.Thread.CurrentThread.Priority.ToString();
      MultiID.WriteDLn("Priority is " + priS);
      }

// Method to set priority, p -2 to 2 expected

      public static void SetPriority(int p)
      {

      if(p == 2) System.Threading.Thread.CurrentThread.Priority =
         System.Threading.ThreadPriority.Highest;
      else if(p == 1) System.Threading.Thread.CurrentThread.Priority =
         System.Threading.ThreadPriority.AboveNormal;
      else if(p == -1) System.Threading.Thread.CurrentThread.Priority =
         System.Threading.ThreadPriority.BelowNormal;
      else if(p == -2) System.Threading.Thread.CurrentThread.Priority =
         System.Threading.ThreadPriority.Lowest;
      else
      {
         p=0;
         System.Threading.Thread.CurrentThread.Priority =
         System.Threading.ThreadPriority.Normal;
      }
   pri=p;
}

   
/////////////////////////////////////////////////////////////////////////////////////////

// Methods to redim arrays

      public static void ReDimPreserve(ref int[] v, int n)
      {
      int[] tempY;
      int i, j;

      if(n == v.GetLength(0)) return; // No need for change

      j = Math.Min(n, v.GetLength(0));

      try
      {
         tempY=new int[j];
         for(i = 0; i < j; i++) tempY[i] = v[i];
         v=new int[n];
         for(i = 0; i < j; i++) v[i] = tempY[i];
      }
      catch(System.Exception exc)
      {
         ReportError("ReDimPreserve", exc.Message);
         v=new int[2];
      }
   }

      public static void ReDim(ref int[] v, int n)
      {
      int i;
      long memx;

      if(n == v.GetLength(0)) return; // No need for change

      i = Math.Min(n, v.GetLength(0));

      try
      {
         v=new int[n];
      }
      catch(System.Exception exc)
      {
         string mesg;
         memx =System.GC.GetTotalMemory(false);
         mesg=exc.Message + ", M = " + i + ", z set to zero, Memory used = " + memx;
         ReportError("ReDim",mesg);
         v=new int[2];
      }
   }
      
// Generate Euler numbers from E0 up to En

      public static void GenEulerI(int nX)
      {
      int nEulerI; // Requested index for Euler numbers
      int i;
      int j, k;
      MultiSI num, den, b, a, bD, ack, eN;

      try{
         if(nX > maxEuler)
         {
            MultiID.WriteDLn("GenEulerI: Euler n too large");
            return;
         }
         nEulerI = nX;
         if(nEulerI < 4) nEulerI = 4;
      k=(nEulerI + 1) / 2; // an odd nEulerI is rounded up to the next even index
      nEulerI = k*2;

// Don't generate any if enough are already stored
      if(nEuler >= k)
      {
         if(!quiet) MultiID.WriteLn("Have Euler numbers upto E(" + (2*nEuler) + ")");
         return;
      }
               
      if(!quiet) MultiID.WriteLn("Generating Euler numbers upto E(" + nEulerI + ")");

// Make the array of Euler numbers

      nEuler = k; // Keep this number of Euler numbers E0,E2,E4 ...
      euler = new MultiSI[nEuler+1];

      a=new MultiSI(MultiID.mMax);
      b=new MultiSI(MultiID.mMax);
      den=new MultiSI(MultiID.mMax);
      num=new MultiSI(MultiID.mMax);
      eN=new MultiSI(MultiID.mMax);
      bD=new MultiSI(MultiID.mMax);
      ack=new MultiSI(MultiID.mMax);
      
      euler[0] = new MultiSI(1);
      euler[0] = euler[0] & 1;
      for(i = 1; i <= k; i++)
      {
// Calculate A2i
         MultiID.SetTo1SI(-1,ack);
         MultiID.SetTo1SI(1,a);
         MultiID.SetTo1SI(1,b);
         MultiID.SetTo1SI(i+i,eN);
         MultiID.SetTo1SI(1, bD);
         for(j = 1; j < i; j++)
         {
            MultiID.MulSI(a, eN, a); MultiID.Add1SI(eN, -1, eN); MultiID.MulSI(a, eN, a);
            MultiID.Add1SI(eN, -1, eN);
            MultiID.MulSI(b, bD, b); MultiID.Add1SI(bD, 1, bD); MultiID.MulSI(b, bD, b);
            MultiID.Add1SI(bD, 1, bD);
            MultiID.DivQRSI(a, b, num, den); // Removes any fractions
            den.S = true;
            MultiID.MulSI(den, euler[j], den);
            MultiID.AddSI(ack, den, ack);
         }
         euler[i]=new MultiSI(ack.N);
         MultiID.SetToSI(ack, euler[i]);
         MultiID.MuInterrupt();
         if(MultiID.statReq2)
         {
            MultiID.nDone=i+i;
	    MultiID.nToGo=nEulerI-MultiID.nDone;
            MultiID.WritenDone("GenEulerI:");
         }
         if(MultiID.muAbort)
         {
            nEuler = i-1; // That many Euler numbers were generated
            MultiID.ADebug("MuAbort exit GenEuler");
            break;
         }
      }    

      MultiID.DoneSI(ack);
      MultiID.DoneSI(bD);
      MultiID.DoneSI(eN);
      MultiID.DoneSI(num);
      MultiID.DoneSI(den);
      MultiID.DoneSI(b);
      MultiID.DoneSI(a);
      }
      catch
      {
         MultiID.WriteDLn("GenEulerI: Euler n too large");
         ClearEuler();
      }
   }

// Reduce two named numbers to their lowest form including signs

      public static void ReduceSI(MultiSI x, MultiSI y)
      {
      MultiSI z=new MultiSI(); // Temporary value to hold GCD
      MultiID.GCDSI(x, y, z);
      x &= (x / z);
      y &= (y / z);
      MultiID.DoneSI(z);
      }

// Find out if its OK/not OK to set "fMB" (Mod base) to the zI value specified

// Returns false, and clears FMB, when zI is FMB itself
      public static bool FMBIok(int zI, out int fMBI)
      {
         LFindAdd("FMB", out fMBI);
         if(fMBI == zI)
         {
            MultiID.MuWriteErr("Cannot set FMB with a Mod FMB function, FMB cleared");
            Calc.ClearN(fMBI);
            return false;
         }
         return true;
      }
   }
}

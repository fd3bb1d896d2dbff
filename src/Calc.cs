/*
 * Calc is the calculator itself: constructing it brings up a whole calculator session (number
 * sizes, shared constants, the named-number list with its first entry Top, and the state of the
 * helper classes). Its static members, spread over the Calc*.cs files, interpret the commands
 * that Common.RunCalc hands on: procedures, functions, assignments, constants and primitives.
 */
using System;

namespace MyNamespace
{
    public partial class Calc
    {
        public static int fMC; // default word capacity of freshly built results
        public static bool listOn; // with MultiID.diagOn, lists element sizes in matrix output
        static int lastMaxDigits; // the size the session was started with, kept by Restart

        public Calc(int iMaxDigits)
        {
            lastMaxDigits = iMaxDigits;
            Start(iMaxDigits);
        }

        public Calc() : this(lastMaxDigits) { }

        static void Start(int iMaxDigits)
        {
            // Words per number first, since every MultiUI built from here on is clamped to it
            if (MultiID.muDMax == 0) { MultiID.muDMax = 8; MultiID.muNMax = 16777300; }
            MultiID.mMax = (iMaxDigits + MultiID.muDMax - 1) / MultiID.muDMax;
            if (MultiID.mMax < 3) MultiID.mMax = 3;
            MultiID.baseM = 1;
            for (int i = 0; i < MultiID.muDMax; i++) MultiID.baseM *= 10;
            MultiID.baseMr = 1;
            for (int i = 0; i < MultiID.muDMax / 2; i++) MultiID.baseMr *= 10;
            MultiID.maxDigit = MultiID.baseM - 1;
            MultiID.sdInInt = 2;
            MultiID.sdInLong = 3;
            MultiID.sZero = new MultiSI(1);
            MultiID.sOne = new MultiSI(1); MultiID.sOne.V[0] = 1;
            MultiID.sTwo = new MultiSI(1); MultiID.sTwo.V[0] = 2;
            MultiID.sMOne = new MultiSI(1); MultiID.sMOne.V[0] = 1; MultiID.sMOne.S = true;
            MultiID.max64 = new MultiSI(MultiID.sdInLong);
            MultiID.max64.N = 0;
            for (long v = long.MaxValue; v > 0; v /= MultiID.baseM)
                MultiID.max64.V[MultiID.max64.N++] = (int)(v % MultiID.baseM);
            MultiID.fMB = new MultiSI(1);
            MultiID.useFMB = false;
            MultiID.baseI = MultiID.baseO = 10;
            MultiID.muErr = MultiID.muAbort = MultiID.softAbort = false;
            MultiID.timeIt = MultiID.debug = MultiID.diagOn = false;
            MultiID.writeBool = true;
            MultiID.nLc = "-" + MultiID.nL;
            fMC = 4;
            listOn = false;

            new MultiJD();
            new XJCalLst();
            new XICalLst();
            new Common();
            new NPrimes();

            // The named-number list is 1-based; slot 0 is a scratch entry that an overflowing
            // InitNAdd or LFindAdd hands back
            Common.mList = 1000;
            Common.nList = new MultiN[Common.mList + 1];
            Common.nList[0] = new MultiN(1, "");
            Common.cList = 0;
            Common.InitNAdd(1, "Top", out Common.iTop);
            Common.saveI = Common.iTop;
            Common.nMax = Common.cList;
            Common.delim = "@:=)\"(,;{}+-*/^%<>!";
            Common.lrnL = 0;
            Common.exX = 0;
            Common.nested = 0;
            Common.noChange = false;
            Common.echoB = true;
            Common.autoD = true;
            Common.saveTop = true;
            Common.quiet = false;
            Common.tQuitReq = Common.tExitFlag = false;
        }
    }
}

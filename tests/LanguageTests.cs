using System.Numerics;
using Xunit;

namespace MyNamespace.Tests
{
    /// <summary>
    /// The calculator's language, typed into the run window as command lines: numbers in and
    /// out, expressions, assignment, control statements and a user mistake.
    /// </summary>
    public class LanguageTests
    {
        [Fact]
        public void LongNumberArithmeticMatchesBigInteger()
        {
            BigInteger a = BigInteger.Parse("9" + new string('3', 110) + "17");
            BigInteger b = BigInteger.Pow(7, 130) + 12345;
            string output = Prog.Run("la = " + a + "; lb = " + b +
                "; ld = la % 1000003 + lb ^ 2; le = 2 ^ 400 / lb; lc = la * lb - (la + lb) / 97");
            string c = (a * b - (a + b) / 97).ToString();
            Assert.Equal(c, Prog.Value("lc"));
            Assert.Equal((a % 1000003 + b * b).ToString(), Prog.Value("ld"));
            Assert.Equal((BigInteger.Pow(2, 400) / b).ToString(), Prog.Value("le"));
            // the top is shown after the line, its digits grouped by ten from the right
            int f = (c.Length - 1) % 10 + 1;
            Assert.Contains("lc = " + c.Substring(0, f) + " " + c.Substring(f, 10) + " ", output);
        }

        [Fact]
        public void MatrixLiteralTimesItself()
        {
            string output = Prog.Run("mx = {1, 2; 3, -4} * {1, 2; 3, -4}");
            Assert.Equal("{7,+-6;++-9,+22}", Prog.Value("mx"));
            Assert.Contains("mx = {7,+", output);
        }

        [Fact]
        public void CompoundAssignmentActsOnTheTop()
        {
            Prog.Run("pt = 40");
            Prog.Run("+= 2");
            Prog.Run("*= 10");
            Assert.Equal("420", Prog.Value("pt"));
            Assert.Equal("pt", Common.nList[Common.iTop].Nm);
        }

        [Fact]
        public void IfThenElseAndGoUpToLoop()
        {
            Prog.Run("gn = 0; gs = 0");
            Prog.Run("loop: gn += 1; gs += gn * gn; IF gn < 10 THEN GOUPTO loop");
            Assert.Equal("385", Prog.Value("gs"));
            Prog.Run("IF gs == 385 THEN gt = 1 ELSE gt = 2");
            Assert.Equal("1", Prog.Value("gt"));
            Prog.Run("IF gs > 385 THEN gv = 1 ELSE gv = 2");
            Assert.Equal("2", Prog.Value("gv"));
            // GOTO skips forward to its label
            Prog.Run("gw = 1; GOTO on; gw = 5; on: gw += 1");
            Assert.Equal("2", Prog.Value("gw"));
        }

        [Fact]
        public void UnknownNameIsReportedAndRecorded()
        {
            Prog.Run("uk = 5; uz = 0");
            string output = Prog.Run("uk = 1 + nosuch * 2; uk = 7");
            Assert.Contains("Unknown name: |nosuch * 2; uk = 7", output);
            Assert.Equal("1", Prog.Value("muErr"));
            Assert.Equal("5", Prog.Value("uk"));
        }

        [Fact]
        public void ParseRules()
        {
            Prog.Run("pa = 2 ^ 3 ^ 2; pb = 1 + 2 * 3 - 8 / 4 % 3; pc = -2 ^ 2 - -3; pd = (1 + 2) * 3");
            Assert.Equal("512", Prog.Value("pa"));
            Assert.Equal("5", Prog.Value("pb"));
            Assert.Equal("7", Prog.Value("pc"));
            Assert.Equal("9", Prog.Value("pd"));
            Prog.Run("pe = (3 < 4) + (3 >= 4) * 10 + (3 <> 4) * 100 + (4 = 4) * 1000 + (1 + 1 > 3) * 7");
            Assert.Equal("1101", Prog.Value("pe"));
            try
            {
                Prog.Ui(() => MultiID.baseI = 16);
                Prog.Run("ph = ff + 1; pi = 0");
                Prog.Run("FF");
            }
            finally { Prog.Ui(() => MultiID.baseI = 10); }
            Assert.Equal("256", Prog.Value("ph"));
            Assert.Equal("255", Prog.Value("pi"));
        }
    }
}

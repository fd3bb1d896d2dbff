using System.Linq;
using Xunit;

namespace MyNamespace.Tests
{
    /// <summary>
    /// The matrix and scalar "N" methods of XJCalLst on named numbers of the running calculator.
    /// </summary>
    public class NumberHelperTests
    {
        static int Mat(string name, int rs, int cs, params long[] v)
        {
            int i;
            Common.LFindAdd(name, out i);
            XJCalLst.MatrixN(rs, cs, i);
            for (int k = 0; k < v.Length; k++) MultiID.SetToExSI(v[k], Common.nList[i].E[k / cs, k % cs]);
            return i;
        }

        static int Num(string name, long v)
        {
            int i;
            Common.LFindAdd(name, out i);
            MultiJD.SetToExM(v, Common.nList[i]);
            return i;
        }

        static MultiN N(int i) { return Common.nList[i]; }

        static string Str(MultiSI x)
        {
            string s = x.V[x.N - 1].ToString();
            for (int i = x.N - 2; i >= 0; i--) s += x.V[i].ToString("D8");
            return (x.S ? "-" : "") + s;
        }

        // The elements row by row, or the scalar value
        static string Els(int i)
        {
            MultiN x = N(i);
            if (x.Rs == 0) return Str(x);
            return string.Join(" ", x.E.Cast<MultiSI>().Select(Str)) + " (" + x.Rs + "x" + x.Cs + ")";
        }

        static void Run(System.Action f)
        {
            Prog.Ui(() =>
            {
                MultiID.muErr = false;
                f();
                Assert.False(MultiID.muErr);
            });
        }

        [Fact]
        public void AddNAddsScalarsAndSpreadsAScalarOverAMatrix()
        {
            Run(() =>
            {
                int a = Mat("A", 2, 2, 1, -2, 3, 99999999), s = Num("S", 5), z = Num("Z", 0);
                XJCalLst.AddN(N(s), N(a), z);
                Assert.Equal("6 3 8 100000004 (2x2)", Els(z));
                XJCalLst.AddN(N(s), N(s), z);
                Assert.Equal("10", Els(z));
                XJCalLst.AddN(N(a), N(a), a);
                Assert.Equal("2 -4 6 199999998 (2x2)", Els(a));
            });
        }

        [Fact]
        public void MulNMultipliesA2x3ByA3x2IntoAnOperand()
        {
            Run(() =>
            {
                int a = Mat("A", 2, 3, 1, 2, 3, 4, 5, 6), b = Mat("B", 3, 2, 7, 8, 9, 10, 11, 12);
                XJCalLst.MulN(N(a), N(b), a);
                Assert.Equal("58 64 139 154 (2x2)", Els(a));
            });
        }

        [Fact]
        public void SqRootNAndCubeRtNLeaveTheirRemaindersInRe()
        {
            Run(() =>
            {
                int x = Num("X", 123456789012345678), z = Num("Z", 0), re;
                XJCalLst.SqRootN(N(x), z);
                Common.LFind("Re", out re);
                Assert.Equal("351364182 619816554", Els(z) + " " + Els(re));
                x = Mat("X", 1, 2, 10, 99);
                XJCalLst.SqRootN(N(x), z);
                Assert.Equal("3 9 (1x2) 1 18 (1x2)", Els(z) + " " + Els(re));
                x = Num("X", -1000001);
                XJCalLst.CubeRtN(x, z);
                Assert.Equal("-100 -1", Els(z) + " " + Els(re));
                x = Mat("X", 2, 2, 27, 30, 1000000000000, 7);
                XJCalLst.CubeRtN(x, z);
                Assert.Equal("3 3 10000 1 (2x2) 0 3 0 6 (2x2)", Els(z) + " " + Els(re));
            });
        }

        [Fact]
        public void GCDeNPutsTheCoefficientsInX1AndY1()
        {
            Run(() =>
            {
                int x = Num("X", 240), y = Num("Y", 46), z = Num("Z", 0), x1, y1;
                XJCalLst.GCDeN(x, y, z);
                Common.LFind("X1", out x1);
                Common.LFind("Y1", out y1);
                Assert.Equal("2", Els(z));
                Assert.Equal(2, 240 * long.Parse(Els(x1)) + 46 * long.Parse(Els(y1)));
                x = Mat("X", 1, 2, -12, 17);
                y = Num("Y", 8);
                XJCalLst.GCDeN(x, y, z);
                Assert.Equal("4 1 (1x2)", Els(z));
                for (int c = 0; c < 2; c++)
                    Assert.Equal(long.Parse(Str(N(z).E[0, c])), long.Parse(Str(N(x).E[0, c])) * long.Parse(Str(N(x1).E[0, c])) + 8 * long.Parse(Str(N(y1).E[0, c])));
            });
        }

        [Fact]
        public void SortCSortsEachColumnAscending()
        {
            Run(() =>
            {
                int a = Mat("A", 4, 2, 3, -1, 1, 5, 1000000000, 2, -7, 2);
                XJCalLst.SortC(N(a));
                Assert.True(XJCalLst.swapped);
                Assert.Equal("-7 -1 1 2 3 2 1000000000 5 (4x2)", Els(a));
                XJCalLst.SortC(N(a));
                Assert.False(XJCalLst.swapped);
            });
        }

        [Fact]
        public void DiagonalNSpreadsARowAndKeepsASquaresDiagonal()
        {
            Run(() =>
            {
                int a = Mat("A", 1, 3, 1, 2, 3), z = Num("Z", 0);
                XJCalLst.DiagonalN(N(a), z);
                Assert.Equal("1 0 0 0 2 0 0 0 3 (3x3)", Els(z));
                a = Mat("A", 2, 2, 1, 2, 3, 4);
                XJCalLst.DiagonalN(N(a), z);
                Assert.Equal("1 0 0 4 (2x2)", Els(z));
            });
        }

        [Fact]
        public void FacNGivesTheFactorialOfEachElement()
        {
            Run(() =>
            {
                int a = Mat("A", 2, 2, 0, 5, 10, 20), z = Num("Z", 0);
                XJCalLst.FacN(N(a), z, false, 0);
                Assert.Equal("1 120 3628800 2432902008176640000 (2x2)", Els(z));
                XJCalLst.FacN(N(Num("X", 25)), z = Num("Z", 0), false, 0);
                Assert.Equal("15511210043330985984000000", Els(z));
            });
        }

        [Fact]
        public void DeterminantNOfA5x5()
        {
            Run(() =>
            {
                int a = Mat("A", 5, 5, 2, -1, 0, 3, 1, 4, 5, -2, 0, 7, 1, 0, 6, -3, 2,
                    -5, 2, 1, 4, 0, 3, 8, -1, 2, -6), z = Num("Z", 0);
                XJCalLst.DeterminantN(N(a), z);
                Assert.Equal("-16192", Els(z));
            });
        }
    }
}

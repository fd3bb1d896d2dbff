/*
 * Checks MultiSI arithmetic on numbers of hundreds to thousands of digits, each test running
 * inside Prog.Ui. Num and Str convert between decimal strings and eight-digit words, and Digits
 * makes repeatable digit strings, so every expected value is either built independently or
 * produced by an inverse operation: division undoes a product, and a word-by-word Horner sum
 * checks the large product. The tests share static state in MultiID (muErr, remSI, fMB, useFMB),
 * so any test that changes it resets or restores it before finishing.
 */
using System;
using Xunit;

namespace MyNamespace.Tests
{
    /// <summary>
    /// The MultiSI operators of MultiD.cs on numbers of hundreds of digits, run on the program's
    /// UI thread once the start-up has built the calculator (word sizes, constants, mMax).
    /// </summary>
    public class ArithmeticTests
    {
        /// <summary>
        /// The decimal form that the power test expects for 2^521 - 1.
        /// </summary>
        const string M521 = "6864797660130609714981900799081393217269435300143305409394463459185543183397656052122559640661454554977296311391480858037121987999716643812574028291115057151";

        // Decimal digits (optional leading '-') straight into words, lowest word first
        static MultiSI Num(string s)
        {
            bool neg = s[0] == '-';
            if (neg) s = s.Substring(1);
            // Words are taken eight digits at a time from the right, so 17 digits give 3 words:
            // digits 9..16, then 1..8, then digit 0 alone.
            int n = (s.Length + 7) / 8;
            var z = new MultiSI(n);
            for (int i = 0; i < n; i++)
            {
                int end = s.Length - 8 * i, start = Math.Max(0, end - 8);
                z.V[i] = int.Parse(s.Substring(start, end - start));
            }
            // N and S are set as they stand with no normalising, so the string must have no
            // leading zeros, and "-0" would yield a zero with its sign set.
            z.N = n;
            z.S = neg;
            return z;
        }

        static string Str(MultiSI x)
        {
            var sb = new System.Text.StringBuilder(x.S ? "-" : "");
            // Only the top word is unpadded; the words {5, 12} print as "12" followed by
            // "00000005".
            sb.Append(x.V[x.N - 1]);
            for (int i = x.N - 2; i >= 0; i--) sb.Append(x.V[i].ToString("D8"));
            return sb.ToString();
        }

        static string Digits(int n, int seed)
        {
            var sb = new System.Text.StringBuilder();
            // A linear congruential step makes the same seed always give the same string, and the
            // digits run from '1' to '9', so Num never sees a leading zero.
            for (int i = 0; i < n; i++) { seed = seed * 1103515245 + 12345; sb.Append((char)('1' + ((seed >> 16) & 0x7fff) % 9)); }
            return sb.ToString();
        }

        [Fact]
        public void SumAndDifferenceCarryThroughHundredsOfDigits()
        {
            Prog.Ui(() =>
            {
                string nines = new string('9', 300), tenPow = "1" + new string('0', 300);
                MultiSI a = Num(nines), one = Num("1");
                Assert.Equal(tenPow, Str(a + one));
                Assert.Equal(tenPow, Str(a + 1));
                Assert.Equal(nines, Str(Num(tenPow) - one));
                // Subtracting -a doubles a, and 2(10^300 - 1) is 1, then 299 nines, then 8.
                Assert.Equal("1" + new string('9', 299) + "8", Str(a - (-a)));
                Assert.Equal("-1", Str(a + Num("-" + tenPow)));
                MultiSI zero = a + (-a);
                Assert.Equal("0", Str(zero));
                // A zero sum must not keep a negative sign.
                Assert.False(zero.S);
            });
        }

        [Fact]
        public void ProductCheckedByDivisionWithFlooredRemainder()
        {
            Prog.Ui(() =>
            {
                MultiSI x = Num(Digits(250, 1)), y = Num(Digits(120, 2));
                MultiSI p = x * y;
                Assert.Equal(Str(x), Str(p / y));
                Assert.Equal("0", Str(MultiID.remSI));
                // Adding 5, which is below y, leaves the quotient at x and makes the remainder 5.
                Assert.Equal(Str(x), Str((p + 5) / y));
                Assert.Equal("5", Str(MultiID.remSI));
                // Floored: the quotient rounds down and the remainder takes the divisor's sign
                Assert.Equal(Str(-x - 1), Str((-p - 5) / y));
                // -p - 5 = (-x - 1)y + (y - 5), and the remainder y - 5 lies in 0..y-1.
                Assert.Equal(Str(y - 5), Str(MultiID.remSI));
                // With a negative divisor, p + 5 = (-x - 1)(-y) + (5 - y), so the remainder is
                // negative like the divisor.
                Assert.Equal(Str(Num("5") - y), Str((p + 5) % (-y)));
            });
        }

        [Fact]
        public void ComparisonOperatorsOrderSignedValues()
        {
            Prog.Ui(() =>
            {
                string d = Digits(300, 3);
                // b differs from a only in its last digit, and negating both reverses their order.
                MultiSI a = Num(d), b = Num(d) + 1, na = -a, nb = -b;
                Assert.True(a < b);
                Assert.True(b > a);
                Assert.True(a <= b);
                Assert.False(a >= b);
                Assert.True(nb < na);
                Assert.False(na < nb);
                Assert.True(na < a);
                Assert.True(Num("1" + new string('0', 300)) > a);
                Assert.True(a == Num(d));
                Assert.True(a >= Num(d));
                Assert.False(a != Num(d));
                Assert.True(a != b);
            });
        }

        [Fact]
        public void PowerWithAndWithoutModulus()
        {
            Prog.Ui(() =>
            {
                MultiSI m = (Num("2") ^ 521) - 1, three = Num("3");
                Assert.Equal(M521, Str(m));
                MultiSI fMB = MultiID.fMB;
                bool useFMB = MultiID.useFMB;
                MultiID.fMB = m;
                // The assertions below hold only if ^ reduces modulo fMB while useFMB is set; the
                // finally block puts both values back for other tests.
                MultiID.useFMB = true;
                try
                {
                    // 2^521 - 1 is prime: Fermat gives 1, and 3^(m-2) is the inverse of 3
                    Assert.Equal("1", Str(three ^ (m - 1)));
                    MultiSI inv = three ^ (m - 2);
                    Assert.NotEqual("1", Str(inv));
                    Assert.Equal("1", Str(inv * three % m));
                }
                finally
                {
                    MultiID.fMB = fMB;
                    MultiID.useFMB = useFMB;
                }
            });
        }

        [Fact]
        public void IncrementOfAMatrixIsRefusedAndTheVariableKeepsIt()
        {
            Prog.Ui(() =>
            {
                MultiJ m = new MultiJ(1, 1, 2), kept = m;
                MultiID.muErr = false;
                // Incrementing a matrix sets muErr and leaves the variable holding the same
                // object.
                m++;
                Assert.True(MultiID.muErr);
                Assert.Same(kept, m);
                m--;
                Assert.Same(kept, m);
                // Confirms that the refused increments left the shared mZero a scalar.
                Assert.Equal(0, MultiJD.mZero.Rs);
                MultiID.muErr = false;
            });
        }

        [Fact]
        public void FhtProductMatchesWordByWordProduct()
        {
            Prog.Ui(() =>
            {
                // 8000 digits each, well above the size where MulSI hands over to the FHT
                MultiSI x = Num(Digits(8000, 4)), y = Num(Digits(8000, 5));
                MultiID.muErr = false;
                MultiSI p = x * y;
                Assert.False(MultiID.muErr);
                MultiSI acc = Num("0");
                // Horner's rule multiplies x by one word of y at a time, taking y's words from the
                // top down.
                for (int i = y.N - 1; i >= 0; i--) acc = acc * 100000000 + x * y.V[i];
                Assert.Equal(Str(acc), Str(p));
                // A negated factor must change only the sign of the FHT product.
                Assert.Equal("-" + Str(acc), Str(-x * y));
            });
        }
    }
}

/*
 * Matrix addition and product for MultiJD (a scalar operand is spread over or scales every
 * element), and Diagonal, which makes a diagonal matrix from a row, a column or a square matrix.
 */
using System;

namespace MyNamespace
{
    public partial class MultiJD
    {
        /// z = x + y: two scalars, two matrices of one shape, or a scalar added to every element;
        /// the sum is built apart and then copied, so z may be x or y
        public static void AddM(MultiJ x, MultiJ y, MultiJ z)
        {
            if (x.Rs == 0 && y.Rs == 0)
            {
                Calc.SetToNM((MultiSI)x + (MultiSI)y, z);
                return;
            }
            if (x.Rs != 0 && y.Rs != 0 && (x.Rs != y.Rs || x.Cs != y.Cs))
            {
                ErrIncompatible(); return;        // Fall out and hope for best
            }
            MultiJ m = x.Rs != 0 ? x : y;
            MultiJ w = new MultiJ(0, m.Rs, m.Cs);
            for (int r = 0; r < m.Rs; r++)
                for (int c = 0; c < m.Cs; c++)
                    w.E[r, c] = (x.Rs == 0 ? x : x.E[r, c]) + (y.Rs == 0 ? y : y.E[r, c]);
            Calc.SetToNM(w, z);
        }

        /// z = x * y: the matrix product (x.Cs must equal y.Rs), a scalar times every element, or
        /// two scalars; built in a fresh matrix and then copied, so z may be an operand
        public static void MulM(MultiJ x, MultiJ y, MultiJ z)
        {
            if (x.Rs == 0 && y.Rs == 0)
            {
                Calc.SetToNM((MultiSI)x * (MultiSI)y, z);
                return;
            }
            if (x.Rs == 0 || y.Rs == 0)
            {
                MultiJ m = x.Rs != 0 ? x : y;
                MultiSI f = x.Rs != 0 ? (MultiSI)y : (MultiSI)x;
                MultiJ w = new MultiJ(0, m.Rs, m.Cs);
                for (int r = 0; r < m.Rs; r++)
                    for (int c = 0; c < m.Cs; c++)
                        w.E[r, c] = f * m.E[r, c];
                Calc.SetToNM(w, z);
                return;
            }
            if (x.Cs != y.Rs)
            {
                ErrIncompatible(); return;        // Fall out and hope for best
            }
            MultiJ p = new MultiJ(0, x.Rs, y.Cs);
            for (int r = 0; r < x.Rs; r++)
                for (int c = 0; c < y.Cs; c++)
                    for (int k = 0; k < x.Cs; k++)
                        p.E[r, c] = p.E[r, c] + x.E[r, k] * y.E[k, c];
            Calc.SetToNM(p, z);
        }

        /// A row or column of n becomes the diagonal of an n x n matrix, a square matrix keeps
        /// only its diagonal, and a scalar is returned as it is; other shapes are not square
        public static MultiJ Diagonal(MultiJ x)
        {
            MultiJ z;
            if (x.Rs == 0)
            {
                z = new MultiJ(1);
                Calc.SetToNM(x, z);
                return z;
            }
            int n;
            if (x.Rs == 1 || x.Cs == 1) n = Math.Max(x.Rs, x.Cs);
            else if (x.Rs == x.Cs) n = x.Rs;
            else
            {
                ErrNotSquare();
                return mZero;
            }
            z = new MultiJ(0, n, n);
            for (int i = 0; i < n; i++)
                if (x.Rs == x.Cs) Calc.SetToNM(x.E[i, i], z.E[i, i]);
                else if (x.Rs == 1) Calc.SetToNM(x.E[0, i], z.E[i, i]);
                else Calc.SetToNM(x.E[i, 0], z.E[i, i]);
            return z;
        }
    }
}

/*
 * The quicksorts behind SortC and SortR: one column (or row) of a matrix is put in ascending
 * order between two zero-based, inclusive bounds, and swapped is set when anything moves.
 */
using System;

namespace MyNamespace
{
    public partial class XJCalLst
    {
        /// Sort column col of x over rows left..right, ascending
        public static void QuickSortC(MultiJ x, int left, int right, int col)
        {
            MultiSI[] a = new MultiSI[right - left + 1];
            for (int i = 0; i < a.Length; i++) a[i] = x.E[left + i, col];
            QuickSort(a, 0, a.Length - 1);
            for (int i = 0; i < a.Length; i++) x.E[left + i, col] = a[i];
        }

        /// Sort row row of x over columns left..right, ascending
        public static void QuickSortR(MultiJ x, int left, int right, int row)
        {
            MultiSI[] a = new MultiSI[right - left + 1];
            for (int i = 0; i < a.Length; i++) a[i] = x.E[row, left + i];
            QuickSort(a, 0, a.Length - 1);
            for (int i = 0; i < a.Length; i++) x.E[row, left + i] = a[i];
        }

        // Hoare's partition around the middle element; equal elements are never exchanged, and
        // the loop keeps the larger part so the recursion stays shallow
        static void QuickSort(MultiSI[] a, int left, int right)
        {
            while (left < right)
            {
                MultiSI p = a[(left + right) / 2];
                int i = left, j = right;
                while (i <= j)
                {
                    while (a[i] < p) i++;
                    while (a[j] > p) j--;
                    if (i <= j)
                    {
                        if (a[i] > a[j])
                        {
                            MultiSI t = a[i]; a[i] = a[j]; a[j] = t;
                            swapped = true;
                        }
                        i++; j--;
                    }
                }
                if (j - left < right - i)
                {
                    QuickSort(a, left, j);
                    left = i;
                }
                else
                {
                    QuickSort(a, i, right);
                    right = j;
                }
            }
        }
    }
}

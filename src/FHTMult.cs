// stub until issue 3 lands
using System;
using System.IO;
using System.Windows.Forms;

namespace MyNamespace
{
    public class FHTMult
    {
        public static double radix;
        public static void FHTConvolution0(double[] x, double[] y, int ldn) { throw new NotImplementedException("issue 3"); }
        public static void FHTConvolution0(double[] x, int ldn) { throw new NotImplementedException("issue 3"); }
        public static void ConvolutionRound(double[] a, int ldn, out double maxErr) { throw new NotImplementedException("issue 3"); }
        public static void ConvolutionCarry(double[] a, int ldn) { throw new NotImplementedException("issue 3"); }
    }
}

using System;

/////\file FHTMult.cs

namespace MyNamespace
{
	///<summary>
	///Fast Hartley Transform convolution of real arrays, with the rounding and carrying that turn
	///the floating point result back into digits of the current radix. Used only by XIMult.
	///</summary>
	public class FHTMult
	{
		///<summary>
		///Radix of one part of a digit; set by XIMult before ConvolutionRound and ConvolutionCarry.
		///</summary>
		public static double radix;

		// cos(2 pi j / n) for j = 0 .. n/4, kept for the last transform length used; the sines
		// are read from the same table backwards.
		private static double[] cosTab = new double[0];
		private static int tabN = 0;

		///<summary>
		///Acyclic convolution of x and y, both of length n = 2^ldn with the upper parts zero, so
		///the cyclic result equals the acyclic one. The result, scaled to the plain convolution
		///sums but not rounded, is left in y; x is overwritten by its transform.
		///</summary>
		public static void FHTConvolution0(double[] x, double[] y, int ldn)
		{
			int n = 1 << ldn;
			FHT(x, ldn);
			if (MultiID.muAbort) return;
			FHT(y, ldn);
			if (MultiID.muAbort) return;

			// Hartley convolution theorem, taking k and n-k together so y can be overwritten:
			// Z(k) = (X(k)(Y(k) + Y(n-k)) + X(n-k)(Y(k) - Y(n-k))) / 2, and the 1/n of the
			// inverse transform is folded into the same factor.
			double f = 0.5 / n;
			y[0] = x[0] * y[0] * (f + f);
			if (n > 1) y[n / 2] = x[n / 2] * y[n / 2] * (f + f);
			for (int k = 1, j = n - 1; k < j; k++, j--)
			{
				double xk = x[k], xj = x[j], yk = y[k], yj = y[j];
				y[k] = (xk * (yk + yj) + xj * (yk - yj)) * f;
				y[j] = (xj * (yj + yk) + xk * (yj - yk)) * f;
			}
			FHT(y, ldn);
		}

		///<summary>
		///Acyclic auto-convolution (square) of x in place; x has length 2^ldn with the upper half
		///zero.
		///</summary>
		public static void FHTConvolution0(double[] x, int ldn)
		{
			int n = 1 << ldn;
			FHT(x, ldn);
			if (MultiID.muAbort) return;

			double f = 0.5 / n;
			x[0] = x[0] * x[0] * (f + f);
			if (n > 1) x[n / 2] = x[n / 2] * x[n / 2] * (f + f);
			for (int k = 1, j = n - 1; k < j; k++, j--)
			{
				double xk = x[k], xj = x[j];
				x[k] = (xk * (xk + xj) + xj * (xk - xj)) * f;
				x[j] = (xj * (xj + xk) + xk * (xj - xk)) * f;
			}
			FHT(x, ldn);
		}

		///<summary>
		///Rounds all 2^ldn entries to the nearest integer; maxErr is the largest deviation found
		///(with its sign), which XIMult treats as suspect above 0.45.
		///</summary>
		public static void ConvolutionRound(double[] a, int ldn, out double maxErr)
		{
			int n = 1 << ldn;
			maxErr = 0.0;
			for (int i = 0; i < n; i++)
			{
				double r = Math.Floor(a[i] + 0.5);
				double e = a[i] - r;
				if (Math.Abs(e) > Math.Abs(maxErr)) maxErr = e;
				a[i] = r;
			}
		}

		///<summary>
		///Propagates carries in base radix from entry 0 upward, leaving every entry in
		///[0, radix). The rounded sums stay below 2^53, so the work is done exactly in longs.
		///</summary>
		public static void ConvolutionCarry(double[] a, int ldn)
		{
			int n = 1 << ldn;
			long r = (long)radix;
			long carry = 0;
			for (int i = 0; i < n; i++)
			{
				long t = (long)a[i] + carry;
				carry = t / r;
				t -= carry * r;
				if (t < 0) { t += r; carry--; }
				a[i] = t;
			}
		}

		// Unnormalised Hartley transform of a (length 2^ldn) in place: bit-reversal permutation,
		// then radix-2 decimation-in-time passes. In a block of 2h the even half E and the odd
		// half O (each length h) combine as
		//   H(k) = E(k) + cos(pi k/h) O(k) + sin(pi k/h) O(h-k),  H(k+h) = the same with minus,
		// and k is handled together with h-k so every pass stays in place. Applying it twice
		// multiplies by n.
		private static void FHT(double[] a, int ldn)
		{
			int n = 1 << ldn;
			if (n < 2) return;

			for (int i = 0, j = 0; i < n - 1; i++)
			{
				if (i < j) { double t = a[i]; a[i] = a[j]; a[j] = t; }
				int m = n >> 1;
				while (j >= m) { j -= m; m >>= 1; }
				j += m;
			}

			int q = n / 4;
			if (n >= 8 && tabN != n)
			{
				cosTab = new double[q + 1];
				for (int j = 0; j <= q; j++) cosTab[j] = Math.Cos(2.0 * Math.PI * j / n);
				tabN = n;
			}

			for (int h = 1; h < n; h <<= 1)
			{
				int step = n / (2 * h);
				int h2 = h >> 1;
				for (int s = 0; s < n; s += 2 * h)
				{
					double e = a[s], o = a[s + h];
					a[s] = e + o;
					a[s + h] = e - o;
					if (h >= 2)
					{
						e = a[s + h2]; o = a[s + h + h2];
						a[s + h2] = e + o;
						a[s + h + h2] = e - o;
					}
					for (int k = 1; k < h2; k++)
					{
						double c = cosTab[k * step];
						double sn = cosTab[q - k * step];
						double ok = a[s + h + k], ohk = a[s + 2 * h - k];
						double t1 = ok * c + ohk * sn;
						double t2 = ok * sn - ohk * c;
						double ek = a[s + k], ehk = a[s + h - k];
						a[s + k] = ek + t1;
						a[s + h + k] = ek - t1;
						a[s + h - k] = ehk + t2;
						a[s + 2 * h - k] = ehk - t2;
					}
				}
				// A long transform lets the window answer Abort and Status between passes.
				if (n >= 65536)
				{
					MultiID.MuInterrupt();
					if (MultiID.muAbort) return;
				}
			}
		}
	} // end of class FHTMult
} // end of namespace MyNamespace

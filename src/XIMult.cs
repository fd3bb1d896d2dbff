using System;

/////\file XIMult.cs

namespace MyNamespace
{
	///<summary>
	///Contains the functions used to multiply two large integers together using a Fast Hartley Transform convolution.
	///</summary>
	public class XIMult
	{
		///<summary>
		///Constructs an instance of the XIMult class which multiplies two large integers together.
		///</summary>
		public XIMult()
		{

		}

		/// <summary>
		/// Determines n and ldn for use with FHTN Multiply
		/// </summary>
		/// <param name="xN">x input number (its size).</param>
		/// <param name="yN">y input number (its size).</param>
		/// <param name="n">The n.</param>
		/// <param name="ldn">The ldn.</param>
		public static void FHTnLdn(int xN, int yN, out int n, out int ldn)
		{
			// The product of digit counts xN and yN needs up to xN + yN digits; the transform
			// length is a power of two of at least twice the longer input.
			int len = 2 * Math.Max(xN, yN);
			ldn = (int)Math.Ceiling(Math.Log(len) / Math.Log(2.0));
			n = 1 << ldn;
			// Keeps n below twice len; for example len = 6 gives ldn = 3 and n = 8.
			if (n >= 2 * len)
			{
				--ldn;
				n = 1 << ldn;
			}
		}

		/// <summary>
		/// Return the sum of the digits of x
		/// </summary>
		private static int SumOfDigits(MultiUI x)
		{
			// check the sum of the digits
			int xS = 0;
			for (int i = 0; i < x.N; ++i)
			{
				xS += x.V[i];
				// Adds the digits modulo maxDigit, which is a check that survives multiplication:
				// digitsum(x*y) matches digitsum(x)*digitsum(y) mod maxDigit when maxDigit is one
				// less than the radix.
				if (xS >= MultiID.maxDigit)
					xS -= MultiID.maxDigit;
			}
			return xS;
		}

		///<summary>
		///Multiplies x and y together with an FHT convolution, answer placed in z.
		///</summary>
		///<param name="x">The x MultiUI integer</param>
		///<param name="y">The y MultiUI integer</param>
		///<param name="z">The result of the multiply, returned in z</param>
		public static void XIMul(MultiUI x, MultiUI y, MultiUI z)
		{
			// perform FHT multiply, returns x*y in z
			MultiUI z1 = z; // work on a copy if x or y is z, copied back to z at the end
			if (object.ReferenceEquals(x, z) || object.ReferenceEquals(y, z))
				z1 = new MultiUI(x.N + y.N);
			int xN = x.N;
			int yN = y.N;
			int zN = xN + yN;
			if (zN > z1.M)
			{
				Common.ReportError("XIMul", "z.N " + zN + " > z.M " + z1.M);
				return;
			}
			if (object.ReferenceEquals(x, y))
			{
				// alternative square will be faster in this case
				XISquare(x, z1);
				MultiID.SetToUI(z1, z);
				return;
			}

			// due to possible rounding error in FHT the result is checked with Sum-of-Digits and ConvolutionError,
			// on failure the multiply is repeated, the last time with radix 100
			int repeat = -1;
			int gS, sS;
			double ConvolutionError, maxRadix;
			do
			{
				repeat++;
				// With muDMax 8 each 8-digit element is split into two halves of radix baseMr, and
				// on the last retry into four radix-100 parts; smaller parts give smaller
				// convolution sums and less rounding error.
				if (MultiID.muDMax == 8)
				{
					if (repeat < 2)
						maxRadix = MultiID.baseMr; // M.R.is maximum radix
					else
						maxRadix = 100;
				}
				else
					maxRadix = MultiID.baseM; // maximum radix
				System.GC.Collect();
				MultiID.TimerF();
				int len, ldLen;
				if (MultiID.muDMax == 8)
				{
					if (repeat < 2)
						FHTnLdn(2 * xN, 2 * yN, out len, out ldLen);
					else
						FHTnLdn(4 * xN, 4 * yN, out len, out ldLen);
				}
				else
					FHTnLdn(xN, yN, out len, out ldLen);
				if (len > 33554432) // 1 << 25
				{
					int zD = 8 * Math.Max(xN, yN);  // number of digits in the answer
					if (repeat < 2)
					{
						MultiID.WriteLn("Numbers too large for FHT multiply, digits = ");
						MultiID.WriteLn(zD + " > 2^26 = 67,108,864");
					}
					else
					{
						MultiID.WriteLn("Numbers too large for radix 100 FHT multiply, digits = ");
						MultiID.WriteLn(zD + " > 2^25 = 33,554,432");
					}
					MultiID.muErr = true;
					MultiID.ClearUI(z);
					return;
				}
				long memory;
				string Err;
				int xS = SumOfDigits(x);
				int yS = SumOfDigits(y);
				// BigMul gives a 64-bit product, so xS * yS cannot overflow before the modulo.
				gS = (int)(Math.BigMul(xS, yS) % MultiID.maxDigit);
				double[] X1;
				double[] Y1;
				try
				{
					X1 = new double[len];
					Y1 = new double[len];
				}
				catch (Exception Error)
				{
					memory = GC.GetTotalMemory(false);
					Err = Error.Message + ", n = " + len + ", z set to zero, Memory used = " + memory;
					Common.ReportError("XIMul", Err);
					// After an allocation failure z becomes zero with one digit.
					z.N = 1; z.M = 1; z.V = new int[2];
					return;
				}

				// convert x and y to FHT format
				if (MultiID.muDMax != 8)
				{
					for (int i = 0; i < xN; i++)
						X1[i] = x.V[i];
					for (int i = 0; i < yN; i++)
						Y1[i] = y.V[i];
				}
				else
				{
					if (repeat < 2)
					{
						for (int i = 0; i < xN; ++i)
						{
							int temp;
							int a = Math.DivRem(x.V[i], MultiID.baseMr, out temp);
							X1[i + i] = temp;
							X1[i + i + 1] = a;
						}
						for (int i = 0; i < yN; ++i)
						{
							int temp;
							int a = Math.DivRem(y.V[i], MultiID.baseMr, out temp);
							Y1[i + i] = temp;
							Y1[i + i + 1] = a;
						}
					}
					else
					{
						for (int i = 0; i < xN; ++i)
						{
							int temp;
							int a = Math.DivRem(x.V[i], 100, out temp);
							X1[4 * i] = temp;
							a = Math.DivRem(a, 100, out temp);
							X1[4 * i + 1] = temp;
							a = Math.DivRem(a, 100, out temp);
							X1[4 * i + 2] = temp;
							a = Math.DivRem(a, 100, out temp);
							X1[4 * i + 3] = temp;
						}
						for (int i = 0; i < yN; ++i)
						{
							int temp;
							int a = Math.DivRem(y.V[i], 100, out temp);
							Y1[4 * i] = temp;
							a = Math.DivRem(a, 100, out temp);
							Y1[4 * i + 1] = temp;
							a = Math.DivRem(a, 100, out temp);
							Y1[4 * i + 2] = temp;
							a = Math.DivRem(a, 100, out temp);
							Y1[4 * i + 3] = temp;
						}
					}
				}

				FHTMult.FHTConvolution0(X1, Y1, ldLen);  // can leave some floats bigger than Math.Pow(2, 26.0) = 67,108,864
				if (MultiID.muAbort)
				{
					MultiID.ClearUI(z);
					return;
				}

				// convert floating point result (y) to integer format in z
				FHTMult.radix = maxRadix;
				// The radix must be set before rounding and carrying, because both work in the
				// current part size.
				FHTMult.ConvolutionRound(Y1, ldLen, out ConvolutionError);
				// due to round off error must do carry along fht of X1 and Y1
				FHTMult.ConvolutionCarry(Y1, ldLen);
				// The product can have one element fewer than xN + yN; the leading zero is dropped
				// below.
				zN = xN + yN;  // possible z will be one digit to big
				if (zN > z1.M)
				{
					zN = z1.M;
					MultiID.WriteLn("FHT overflow, should not happen but it did!!!!!!!");
				}
				if (MultiID.muDMax != 8)
				{
					if (Y1[zN - 1] == 0.0)
						--zN;
					for (int i = 0; i < zN; ++i)
						z1.V[i] = (int)Y1[i];
					z1.N = zN;
				}
				else
				{
					if (repeat < 2)
					{
						int i = 0;
						int j = 0;
						while (i < zN)
						{
							z1.V[i] = ((int)Y1[j + 1] * MultiID.baseMr + (int)Y1[j]);
							i += 1;
							j += 2;
						}
						if (z1.V[zN - 1] == 0.0)
							--zN;
						z1.N = zN;
					}
					else
					{
						int i = 0;
						int j = 0;
						while (i < zN)
						{
							z1.V[i] = ((int)Y1[j + 3] * 1000000 + (int)Y1[j + 2] * 10000 + (int)Y1[j + 1] * 100 + (int)Y1[j]);
							i += 1;
							j += 4;
						}
						if (z1.V[zN - 1] == 0.0)
							--zN;
						z1.N = zN;
					}
				}

				// check the result z agrees with Sum-Of-Digits and ConvolutionError in y
				sS = SumOfDigits(z1);

				if (sS != gS)
					MultiID.WriteLn("FHT Sum-of-Digits failed, error in FHT multiply!!!!!!!");
				if (Math.Abs(ConvolutionError) > 0.45)
					MultiID.WriteLn("FHT Max Error = " + ConvolutionError + ", probable error in FHT multiply!!!!!!!");
				// Both checks must pass to stop early; otherwise the loop runs up to three passes
				// and the last pass uses radix 100.
				if (sS == gS && !(Math.Abs(ConvolutionError) > 0.45))
					break;
			} while (repeat < 2);
			// Any retry is reported; muErr is set only when the last pass still fails.
			if (repeat != 0)
			{
				if (sS == gS && Math.Abs(ConvolutionError) <= 0.45)
					MultiID.WriteLn("FHT Recovered from failure/probable error in FHT multiply");
				else
				{
					MultiID.WriteLn("FHT cannot recover from failure/probable error in FHT multiply");
					MultiID.muErr = true;
				}
			}
			// Copies back into z, which matters when the work was done in a separate z1.
			MultiID.SetToUI(z1, z);
			return;
		}

		///<summary>
		///Squares x with an FHT convolution, answer placed in z.
		///</summary>
		///<param name="x">The x MultiUI number to be squared</param>
		///<param name="z">The result of squaring x = z</param>
		public static void XISquare(MultiUI x, MultiUI z)
		{
			// perform FHT square, returns x*x in z

			// due to possible rounding error in FHT the result is checked with Sum-of-Digits and ConvolutionError,
			// on failure the square is repeated, the last time with radix 100
			int repeat = -1;
			int xS, gS, sS, zN;
			double ConvolutionError, maxRadix;
			do
			{
				repeat++;
				if (MultiID.muDMax == 8)
				{
					if (repeat < 2)
						maxRadix = MultiID.baseMr; // M.R.is maximum radix
					else
						maxRadix = 100;
				}
				else
					maxRadix = MultiID.baseM; // maximum radix
				System.GC.Collect();
				MultiID.TimerF();
				int xN = x.N;
				int len, ldLen;
				if (MultiID.muDMax == 8)
				{
					if (repeat < 2)
						FHTnLdn(2 * xN, 2 * xN, out len, out ldLen);
					else
						FHTnLdn(4 * xN, 4 * xN, out len, out ldLen);
				}
				else
					FHTnLdn(xN, xN, out len, out ldLen);
				if (len > 33554432) // 1 << 25
				{
					int zD = 8 * xN;  // number of digits in the answer
					if (repeat < 2)
					{
						MultiID.WriteLn("Numbers too large for FHT multiply, digits = ");
						MultiID.WriteLn(zD + " > 2^26 = 67,108,864");
					}
					else
					{
						MultiID.WriteLn("Numbers too large for radix 100 FHT multiply, digits = ");
						MultiID.WriteLn(zD + " > 2^25 = 33,554,432");
					}
					MultiID.muErr = true;
					MultiID.ClearUI(z);
					return;
				}

				long memory;
				string Err;
				xS = SumOfDigits(x);
				// For a square the expected check value is the digit sum of x, squared, modulo
				// maxDigit.
				gS = (int)(Math.BigMul(xS, xS) % MultiID.maxDigit);
				double[] X;
				try
				{
					X = new double[len];
				}
				catch (Exception Error)
				{
					memory = GC.GetTotalMemory(false);
					Err = Error.Message + ", n = " + len + ", z set to zero, Memory used = " + memory;
					Common.ReportError("XIMul", Err);
					z.N = 1; z.M = 1; z.V = new int[2];
					return;
				}

				// Convert inputs to FHT format.
				if (MultiID.muDMax != 8)
				{
					for (int i = 0; i < xN; i++)
						X[i] = x.V[i];
				}
				else
				{
					if (repeat < 2)
					{
						for (int i = 0; i < xN; ++i)
						{
							int temp;
							int a = Math.DivRem(x.V[i], MultiID.baseMr, out temp);
							X[i + i] = temp;
							X[i + i + 1] = a;
						}
					}
					else
					{
						for (int i = 0; i < xN; ++i)
						{
							int temp;
							int a = Math.DivRem(x.V[i], 100, out temp);
							X[4 * i] = temp;
							a = Math.DivRem(a, 100, out temp);
							X[4 * i + 1] = temp;
							a = Math.DivRem(a, 100, out temp);
							X[4 * i + 2] = temp;
							a = Math.DivRem(a, 100, out temp);
							X[4 * i + 3] = temp;
						}
					}
				}

				// can leave some floats bigger than Math.Pow(2, 26.0) = 67,108,864
				FHTMult.FHTConvolution0(X, ldLen);
				if (MultiID.muAbort)
				{
					MultiID.ClearUI(z);
					return;
				}

				FHTMult.radix = maxRadix;
				FHTMult.ConvolutionRound(X, ldLen, out ConvolutionError);

				// due to round off error must do carry along fht of x
				FHTMult.ConvolutionCarry(X, ldLen);
				// z must already have room for 2 * xN digits; if it does not, the result is cut to
				// z.M.
				zN = xN + xN;  // possible z will be one digit to big
				if (zN > z.M)
				{
					zN = z.M;
					MultiID.WriteLn("FHT overflow, should not happen but it did!!!!!!!");
				}

				// convert floating point result to integer format in z
				if (MultiID.muDMax != 8)
				{
					if (X[zN - 1] == 0.0)
						--zN;
					for (int i = 0; i < zN; ++i)
						z.V[i] = (int)X[i];
					z.N = zN;
				}
				else
				{
					if (repeat < 2)
					{
						int i = 0;
						int j = 0;
						while (i < zN)
						{
							z.V[i] = ((int)X[j + 1] * MultiID.baseMr + (int)X[j]);
							i += 1;
							j += 2;
						}
						if (z.V[zN - 1] == 0.0)
							--zN;
						z.N = zN;
					}
					else
					{
						int i = 0;
						int j = 0;
						while (i < zN)
						{
							z.V[i] = ((int)X[j + 3] * 1000000 + (int)X[j + 2] * 10000 + (int)X[j + 1] * 100 + (int)X[j]);
							i += 1;
							j += 4;
						}
						if (z.V[zN - 1] == 0.0)
							--zN;
						z.N = zN;
					}
				}

				// check the result z agrees with Sum-Of-Digits and ConvolutionError
				sS = SumOfDigits(z);
				if (sS != gS)
					MultiID.WriteLn("XISquare: FHT Sum-of-Digits failed, error in FHT multiply!!!!!!!");
				if (Math.Abs(ConvolutionError) > 0.45)
					MultiID.WriteLn("XISquare: FHT Max Error = " + ConvolutionError + ", probable error in FHT multiply!!!!!!!");
				if (sS == gS && !(Math.Abs(ConvolutionError) > 0.45))
					break;
			} while (repeat < 2);
			if (repeat != 0)
			{
				if (sS == gS && Math.Abs(ConvolutionError) <= 0.45)
					MultiID.WriteLn("FHT Recovered from failure/probable error in FHT multiply");
				else
				{
					MultiID.WriteLn("FHT cannot recover from failure/probable error in FHT multiply");
					MultiID.muErr = true;
				}
			}
			return;
		}

	} // end of class XIMult
} // end of namespace MyNamespace

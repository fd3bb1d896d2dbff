using System;
using System.IO;
using System.Windows.Forms;

/////\file NPrimes.cs

namespace MyNamespace
{
	///<summary>
	///NPrimes contains the functions used to generate very large numbers of primes with a segmented sieve.
	///</summary>
	public class NPrimes
	{
		/// <summary>
		/// Sieve cursor state shared by every NPrime call: ni is the odd number that index 0 of the
		/// current section stands for, nj is the last base prime found, njD is nj as a double so
		/// its square does not overflow int.
		/// </summary>
		static double jj, maxT, ni, njD;
		static int ij;
		static int ik;
		static int inc;
		static int j;
		static int nj;
		static int qSize;
		public static bool first;
		public static double jjLim;
		/// <summary>
		/// The iP array
		/// </summary>
		public static double[] iP;
		/// <summary>
		/// The iQ array
		/// </summary>
		public static double[] iQ;
		public static int jLim;
		public static int jLimM;
		/// <summary>
		/// Maximum number of primes
		/// </summary>
		public static int mCMaxS;
		/// <summary>
		/// The jQ array
		/// </summary>
		public static int[] jQ;

		///<summary>
		///Constructs an instance of the NPrimes class which is used to generate primes.
		///</summary>
		public NPrimes()
		{
			// Resets all arrays first, so no sieve state from an earlier calculator session
			// survives this constructor.
			NPrimeDone();
			mCMaxS = 1000000;
			// The square of this bound is held in maxT, a double, so the product never passes
			// through int arithmetic.
			maxT = 2.750159e+06;
			maxT *= maxT;
			jLimM = 0;
			first = true;
		}

		///<summary>
		///Constructs an instance of the NPrimes class
		///</summary>
		///<param name="iJLim">The maximum integer prime to generate</param>
		///<param name="iQSize">The initial size of the queue</param>
		public NPrimes(int iJLim, int iQSize)
		{
			first = true;
			// The sieve section has jLim + 1 slots; slot jLim is kept as a sentinel that ends each
			// section scan.
			jLim = iJLim + 1;
			// A double copy of jLim, so offsets such as ni + jjLim + jjLim are computed in
			// floating point.
			jjLim = jLim;
			jLimM = iJLim;
			iP = new double[jLim + 1];
			qSize = iQSize;
			iQ = new double[qSize + 2];
			jQ = new int[qSize + 1];
		}

		///<summary>
		///Clears the 3 data arrays, used when closing calculator
		///</summary>
		public static void NPrimeDone()
		{
			iP = new double[0];
			iQ = new double[0];
			jQ = new int[0];
			jLim = 0;
			jjLim = 0;
			jLimM = 0;
			first = true;
		}

		///<summary>
		///Writes a <see cref="System.IO.StreamWriter"/> writeSSFile with all the data needed to restart the prime generator at this point.
		///</summary>
		///<param name="writeSSFile">A StreamWriter to receive the NPrimes SnapShot data</param>
		public static void WriteSnapShotNP(System.IO.StreamWriter writeSSFile)
		{
			writeSSFile.WriteLine("NPrime Function SnapShot: ij; ik; inc; j; nj; ni; njD");
			// Only ij queue entries are written, because entries above ij are unused until new
			// base primes are found.
			writeSSFile.WriteLine(" " + ij + " " + ik + " " + inc + " " + j + " " + nj + " " + ni + " " + njD);
			for (int index = 1; index <= ij; ++index)
				writeSSFile.WriteLine(index + " " + iQ[index] + " " + jQ[index]);
		}

		///<summary>
		///Reads a <see cref="System.IO.StreamReader"/> readSSFile to restart the prime generator at this point.
		///</summary>
		///<param name="readSSFile">A StreamReader to receive the NPrimes SnapShot data</param>
		public static bool ReadSnapShotNP(System.IO.StreamReader readSSFile)
		{
			string S1 = readSSFile.ReadLine();
			Global.PLn(S1);
			// The first line is a header that is only echoed; the second holds the seven cursor
			// values in the order they are written.
			S1 = readSSFile.ReadLine();
			S1 = Global.DeleteExtraDelimiters(S1);
			string[] LS = S1.Split(' ');
			ij = Convert.ToInt32(LS[0]);
			ik = Convert.ToInt32(LS[1]);
			inc = Convert.ToInt32(LS[2]);
			j = Convert.ToInt32(LS[3]);
			nj = Convert.ToInt32(LS[4]);
			ni = Convert.ToDouble(LS[5]);
			njD = Convert.ToDouble(LS[6]);
			Global.PLn(" " + ij + " " + ik + " " + inc + " " + j + " " + nj + " " + ni + " " + njD);
			for (int i = 1; i <= ij; i++)
			{
				S1 = readSSFile.ReadLine();
				LS = S1.Split(' ');
				int ix = Convert.ToInt32(LS[0]);
				// The arrays must already be allocated by the sizing constructor, large enough for
				// ij entries, before a snapshot is read.
				iQ[i] = Convert.ToDouble(LS[1]);
				jQ[i] = Convert.ToInt32(LS[2]);
				if (i == 1 || i == ij)
					Global.PLn(ix + " " + iQ[i] + " " + jQ[i]);
				if (i == 1)
					Global.PLn(" . . .");
			}
			// Clears the sentinel slot so the section scan in NPrime still stops at jLim after a
			// restore.
			iP[jLim] = 0;
			// A snapshot only fits a sieve of the same section size; a different j means it was
			// saved with another jLim.
			if (j != jLimM)
			{
				Global.PLn("");
				Global.PLn("   <><><><><> SnapShot File Has Wrong j Value <><><><><>");
				Global.PLn("SnapShot j = " + j + ", Should be " + jLimM);
				Global.PLn("");
				return false;
			}
			else
				return true;
		}

		public static int NPrime(int mC)
		{
			return NPrime(mC, false);
		}

		///<summary>
		///Finds the next mC primes, the results are placed in the \a iP array. Uses a segmented prime sieve.
		///</summary>
		///<param name="mC">The number of primes to find</param>
		///<param name="flagOnlyATest">If true the call is just a test</param>
		public static int NPrime(int mC, bool flagOnlyATest)
		{
			// The test call writes one slot beyond qSize, which exists because iQ has qSize + 2
			// elements.
			if (flagOnlyATest)
				iQ[qSize + 1] = 0;
			int j1, jn;
			int mCFound = 0;
			bool newSection = false;
			if (first)
			{
				// Asking for fewer than two primes on the first call returns 0 and leaves first
				// set, so the next call starts again from the beginning.
				if (mC < 2)
					return 0;
				first = false;
				for (int i = 1; i <= qSize; ++i)
				{
					iQ[i] = 0;
					jQ[i] = 0;
				}
				iP[1] = 2;
				// The sieve holds only odd numbers, so 2 is stored directly and the base primes
				// begin at 3; inc starts at 2 so candidates go 7, 11, 13, 17 and skip multiples of
				// 3.
				inc = ik = jQ[1] = 2;
				jQ[2] = ij = 3;
				jQ[3] = nj = 5;
				iQ[1] = 3;
				iQ[2] = 9;  // 3 squared
				iQ[3] = 25;  // 5 squared
				mCFound = 1;   /* 2 is a prime */
				newSection = true;
			}
			while (true)
			{
				if (newSection)
				{
					/* fill the next section */
					j = mCFound + 1;
					// Slot i of the section stands for ni + 2i; the section starts right after the
					// primes already stored in iP, which share the same array.
					ni = iQ[1] - (j + j);
					// iQ[1] now holds the first odd number beyond this section, and base primes
					// are added until their square passes it.
					iQ[1] = ni + jjLim + jjLim;
					for (int i = j; i <= jLim; ++i)
						iP[i] = 0;
					/* extend the list of base primes */
					while (iQ[ij] < iQ[1])
					{
						/* generate the next prime */
						bool isPrime;
						do
						{
							nj += inc;
							inc = 6 - inc;
							j = jQ[ik + 1];
							// The trial division set grows by one base prime each time the next
							// base prime's square reaches the candidate.
							if (j * j <= nj)
								++ik;   /* adjust the base-prime index */
							/* see if n is prime */
							isPrime = true;
							// The loop starts at index 3 because jQ[1] = 2 and jQ[2] = 3 are never
							// divisors: candidates are odd and, by the step of 2 and 4, never
							// multiples of 3.
							for (j = 3; j <= ik; ++j)
								if (nj % jQ[j] == 0)
								{
									isPrime = false;
									break;
								}
						} while (!isPrime);
						++ij;
						jQ[ij] = nj;
						njD = (double)nj;
						iQ[ij] = njD * njD;
					}
					/* mark the multiples of the base primes in this section */
					j1 = ij;
					do
					{
						--j1;
						// Converts the next odd multiple stored in iQ into a section slot; for
						// example, ni = 101 and iQ = 121 give slot 10.
						jj = Math.Floor((iQ[j1] - ni) / 2);
						if (jj < jjLim)
						{
							j = (int)jj;
							jn = jQ[j1];
							do
							{
								iP[j] = jn;   /* not prime */
								j += jn;
							} while (j < jLim);
							// Saves the first odd multiple past this section so the next section
							// carries on from it.
							iQ[j1] = ni + j + j;
						}
					} while (j1 != 1);
					j = mCFound;
				}
				newSection = true;
				while (true)
				{
					++j;
					if (iP[j] == 0)
					{
						// Reaching the zero sentinel at jLim ends the section.
						if (j == jLim)
							break;  // find more primes in next section
						++mCFound;
						// A zero slot becomes the prime ni + 2j and is written over the low part
						// of iP, which is below the section slots still being scanned.
						iP[mCFound] = ni + j + j;
						if (mCFound % 5000 == 0)
							Application.DoEvents();
						if (mCFound == mC)
							return ij;
					}
				}
			}
		}

	} // end of class NPrimes 
} // end of namespace MyNamespace

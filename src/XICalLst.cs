/*
 * Static arithmetic routines for a multi-word integer calculator: each takes MultiSI operands and
 * writes its result into slot zI of the shared Common.nList table. Small int and double operands
 * are wrapped in temporary MultiSI values, handed to the MultiSI routine and released with DoneSI.
 * Scratch slots come from Common.InitNAdd and are returned with Common.LDelete once their value
 * has been read. Comparison and logic routines leave 0 or 1 in the slot. Power and factorial
 * routines can reduce by a modulus held in slot fMBI when MFlag is set, and they may change the
 * shared word capacity Calc.fMC; their loops stop when MultiID.muAbort is raised.
 */
using System;
using System.Windows.Forms;
using System.IO;


namespace MyNamespace
{
    public partial class XICalLst
    {
		public XICalLst()
		{
    		Common.saveI = 1;
		}

		public static void SetTo1N(int d1, int zI)
		{
			// The int is held in a two-word temporary only long enough to be copied into slot zI,
			// then released.
			MultiSI d1S = new MultiSI(2);

    		MultiID.SetTo1SI(d1, d1S);
    		Calc.SetToN(d1S, zI);
    		MultiID.DoneSI(d1S);
		}

		public static void SetToDbN(double db, int zI)
		{
			// A double gets a four-word temporary before being copied into the slot.
			MultiSI dbS = new MultiSI(4);

    		MultiID.SetToDbSI(db, dbS);
    		Calc.SetToN(dbS, zI);
    		MultiID.DoneSI(dbS);
		}

		public static void RAdd1N(int d1, int zI)
		{
			MultiSI d1S = new MultiSI(2);

    		MultiID.SetTo1SI (d1, d1S);
    		XICommon.RAddSIN(d1S, zI);
    		MultiID.DoneSI(d1S);
		}

		/// <summary>
		/// Slot zI is first overwritten with x, so the slot holds x at the moment d1 is combined
		/// into it.
		/// </summary>
		public static void Add1SIN(MultiSI x, int d1, int zI)
		{
    		Calc.SetToN(x, zI);
    		RAdd1N(d1, zI);
		}

		public static void FormatN(StreamWriter outF, string name, MultiSI z)
		{
    		// i starts at zero and is passed by reference through WriteSILn, which may update it.
    		int i = 0;

    		MultiID.WriteLn((RichTextBox)null, outF);

    		// A base header is written only when the output base differs from 10, so decimal
    		// output carries just the name line and the value.
    		if (MultiID.baseO != 10) {
        		MultiID.WriteLn2((RichTextBox)null, outF, "Base(" + MultiID.baseO.ToString() + ")");
    		}

    		MultiID.WriteLn2((RichTextBox)null, outF, name + " =");
    		MultiID.WriteSILn((RichTextBox)null, outF, z, ref i);
		}

		public static void RepUnitTSIN (MultiSI x, MultiSI y, int zI)
		{
    		//All required local integers
    		int tI;

    		// The scratch slot holds the repunit built from y; it must stay allocated until MulSIN
    		// has read it, which is why LDelete comes last.
    		Common.InitNAdd(1, "RepUnitTSIN-tI", out tI);

    		//Main routine
    		Calc.SetToN(y, tI);

    		Calc.RepUnitN(tI);

    		MulSIN(x, Common.nList[tI], zI);

    		Calc.NormN(zI);
    
    		//All done!
    		Common.LDelete(tI);
		}

		/// <summary>
		/// The test applies to the result of CompSI(y, x), in that argument order. The
		/// two-character operators in op2 are checked before the one-character op, so "&lt;=" is
		/// never taken as "&lt;". Both "&lt;&gt;" and "!=" mean not-equal, and an unknown operator
		/// yields 0.
		/// </summary>
		public static void CompSIN(MultiSI x, MultiSI y, string op, string op2, int zI)
		{
			//Comparison  <,<=,==,>=,>,a=b, a<>b

			int i = MultiID.CompSI(y, x);

			bool test;

			if (op2 == "<=") {
		    	test = (i <= 0);
			} else if (op2 == "<>" || op2 == "!=") {
		    	test = (i != 0);
			} else if (op2 == ">=") {
		    	test = (i >= 0);
			} else if (op2 == "==") {
		    	test = (i == 0);
			} else if (op == "<") {
		    	test = (i < 0);
			} else if (op == "=") {
		    	test = (i == 0);
			} else if (op == ">") {
		    	test = (i > 0);
			} else {
		    	test = false;
			}

			// Clearing first makes a false test leave 0; a true test then sets the low word to 1.
			Calc.ClearN(zI);

			if (test) {
		    	Common.nList[zI].V[0] = 1;
			}
		}

		public static void AndSIN(MultiSI x, MultiSI y, int zI)
		{
			// Gives 1 only when both operands are nonzero; otherwise the slot is cleared to 0.
			if (!MultiID.ZTestSI(x) && !MultiID.ZTestSI(y))
			{
				Calc.ClearN(zI);
		   	 	Common.nList[zI].V[0] = 1;
			}
			else
			{
		    		Calc.ClearN(zI);
			}
		}

		public static void OrSIN(MultiSI x, MultiSI y, int zI)
		{
			// Gives 1 when either operand is nonzero, and 0 only when both are zero.
			if (!MultiID.ZTestSI(x) || !MultiID.ZTestSI(y)) 
			{
		    	Calc.ClearN(zI);
		    	Common.nList[zI].V[0] = 1;
			}
			else
			{
				Calc.ClearN(zI);
			}
		}

		public static void RMulSIN(MultiSI x, int zI)
		{
			// The slot is both the left operand and the destination, so its old value is replaced
			// by the product.
			MulSIN(Common.nList[zI], x, zI);
		}

		public static void SqSIN(MultiSI x, int zI)
		{
			MulSIN(x, x, zI);
		}

		public static void RSqN(int zI)
		{
			MulSIN(Common.nList[zI], Common.nList[zI], zI);
		}

		/// <summary>
		/// Integer power by square-and-multiply, optionally reduced modulo slot fMBI after every
		/// product. Example, b = 3 and p = 5: pI = 5 is odd so y = 3; pI = 2 and a = 9; pI = 1 and
		/// a = 81; pI is odd so y = 243; pI = 0 ends the loop.
		/// </summary>
		public static void PowISI(int yI, MultiSI b, MultiSI p, bool MFlag, int fMBI)
		{
			int aI;
			int pI;

			bool done;

			bool neg = p.S;

			// A zero base gives 0, except 0^0, which gives 1; a zero base with a negative power is
			// reported as an error.
			if (MultiID.ZTestSI(b)) {
		   	 	Calc.ClearN(yI);
		   	 	
		   	 	if (neg) {
					MultiID.MuWriteErr("Cannot raise zero to a negative power");
					return;
		   	 	}
		   	 	
		   	 	if (MultiID.ZTestSI(p)) {
		        	SetTo1N(1, yI);
		    	}

		    	return;
			}

			if (MultiID.ZTestSI(p) || b == MultiID.sOne) {
		    	SetTo1N(1, yI);
		    	return;
			}

		    // For a base of -1 the lowest bit of p's low word decides the sign: odd powers give
		    // -1, even powers give 1.
		    if (b == MultiID.sMOne) {
			    SetTo1N(1, yI);
			    if ((p.V[0] & 1) == 1) {
			        SetTo1N(-1, yI);
			    }
			    return;
			}

			// A negative power of a base whose magnitude exceeds 1 has no integer part, so the
			// result is 0.
			if (neg) {
				Calc.ClearN(yI);
				return;
			}

			done = false;
			Common.InitNAdd(1, "PowISI-bL", out aI);
			Calc.SetToN(b, aI);

			Common.InitNAdd(1, "PowISI-pL", out pI);
			Calc.SetToN(p, pI);
			// Negative powers returned above, so this only clears the sign flag on the copy before
			// it is halved.
			Common.nList[pI].S = false;
			SetTo1N(1, yI);

			do {
		    	if ((Common.nList[pI].V[0] & 1) != 0) {
		        	MulSIN(Common.nList[aI], Common.nList[yI], yI);
		    	}
		    	if (MFlag) {
		        	RModSIN(Common.nList[fMBI], yI);
		    	}

		    	// Halving drops the bit just used; once pI reaches zero, no further squaring of a
		    	// is needed.
		    	RDiv1N(2, pI);
		    	if (Common.ZTestN(pI)) {
		        	done = true;
		    	} else {
		        	MulSIN(Common.nList[aI], Common.nList[aI], aI);
		        	if (MFlag) {
		            	RModSIN(Common.nList[fMBI], aI);
		        	}
		    	}

		    	// The abort flag is checked once per step; an abort leaves 0 rather than a partial
		    	// product.
		    	if (MultiID.muAbort) {
		        	Calc.ClearN(yI);
		        	done = true;
		    	}
			} while (!done);

			Common.LDelete(pI);
			Common.LDelete(aI);
			Calc.NormN(yI);
		}


		public static void Pow10SI(MultiSI p, MultiSI z)
		{
			/* z = 10^p */

		 	long xI;
		 	long rI;
		 	long qI;

		 	// The exponent is capped at max64 so that GetExSI can hold it in a long.
		 	if (p > MultiID.max64)
		 	{
		 		MultiID.GetExSI(out xI, MultiID.max64);
		 	}
		 	else
		 	{
		 		MultiID.GetExSI(out xI, p);
		 	}

			// The exponent is split into whole words and a remainder, e.g. with muDMax = 8 digits
			// a word, 10^20 gives qI = 2 and rI = 4, so z starts at 10000 and is shifted left by two
			// words.
			qI = Math.DivRem(xI, (long)MultiID.muDMax, out rI);

			z &= (int)Math.Pow(10, rI);

			// The word count grows by qI for the shift but never beyond mMax; storage is resized
			// with one spare slot when the current capacity is too small.
			int nI = Math.Min(MultiID.mMax, (int)qI + z.N);

			if (z.M < nI) {
		    	z.M = nI;
		   		Common.ReDimPreserve(ref z.V, nI+1);
			}
 
 			XICommon.ShiftL(qI, z);
		}


		public static void PowMSI(int yI, MultiSI b, MultiSI p, bool MFlag, int fMBI)
		{
			/* y = b^p */
			
			//This helps deal with the case of 10^x.  Whenever b = 10 and x is a whole number, we can just
			//add x 0's.

			bool neg;

			// Only a non-negative power without a modulus takes the shift path; the result is
			// negative only for base -10 with an odd power, e.g. (-10)^3 = -1000.
			if (b == 10 || b == -10) {
		    	if (!p.S && !MFlag) {
		    		neg = b.S && (p.V[0] & 1) == 1;
		        	// Pow10SI builds 10^p by shifting digit words rather than multiplying; if it
		        	// reports an error through muErr the result is cleared.
		        	Pow10SI(p, Common.nList[yI]);
		        	if (MultiID.muErr) {
		            	Calc.ClearN(yI);
		            	return;
		        	}
		        	Common.nList[yI].S = neg;
		        	return;
		    	}
			}

			// Without a modulus every case reaches this branch, so the code below runs only in
			// modulus mode with a nonzero base.
			if (MultiID.ZTestSI(b) || !MFlag) {
		    	PowISI(yI, b, p, MFlag, fMBI);
		    	Calc.NormN(yI);
		    	return;
			}

			if (b.S) {
		    	MultiID.MuWriteErr("Cannot raise negative number to a non-integer power");
		    	Calc.ClearN(yI);
		    	return;
			}

			int lI;
			Common.InitNAdd(1, "PowMSI-tI", out lI);
			bool neg2 = (b.S && ((p.V[0] & 1) == 1));
			// The base's sign is cleared just for the PowISI call and restored right after, so the
			// caller's b keeps its sign.
			bool save = b.S;
			b.S = false;
			PowISI(yI, b, p, MFlag, fMBI);
			b.S = save;
			RMulSIN(p, lI);

			Common.nList[yI].S = neg2;

			if (MFlag) {
		    	RModSIN(Common.nList[fMBI], yI);
			}
    
			Common.LDelete(lI);
			Calc.NormN(yI);
		}

		public static void PowSIN(MultiSI b, MultiSI p, int zI)
		{
			// fMBI is passed as 0 but is not used, because MFlag is false.
			int fMBI = 0;

			PowMSI(zI, b, p, false, fMBI);
		}

		public static void PowNSI(MultiSI b, MultiSI p, MultiSI z)
		{
			int fMBI = 0;

			int zI;

			// The power is built in a scratch slot and then copied into z, so z never has to be a
			// slot of the table.
			Common.InitNAdd(1, "PowNSI-zI", out zI);

			PowMSI(zI, b, p, false, fMBI);

			MultiID.SetToSI(Common.nList[zI], z);

			Common.LDelete(zI);
		}

		public static void RPowSIN(MultiSI p, int zI)
		{
			PowSIN(Common.nList[zI], p, zI);
		}

		public static void PowMSIN(MultiSI b, MultiSI p, int zI)
		{
    		int fMBI;

    		// FMBIok supplies the index of the modulus slot; when it fails, slot zI is left
    		// unchanged.
    		if (!Common.FMBIok(zI, out fMBI)) {
        		return;
    		}

    		// Only a scalar modulus, with Rs equal to 0, is accepted.
    		if (Common.nList[fMBI].Rs != 0) {
        		MultiJD.ErrFMBNotScalar();
        		return;
    		}

    		MultiSI z = new MultiSI(2);

    		Calc.SetFMB();
    		// z is sized from Calc.fMC as it stands after SetFMB, before PowMBSI writes into it.
    		MultiID.ReSizeSI(Calc.fMC, z);
    		MultiID.PowMBSI(b, p, z);
    		Calc.SetToN(z, zI);
		}

		public static void RPowMSIN(MultiSI p, int zI)
		{
    		PowMSIN(Common.nList[zI], p, zI);
		}

		public static void RDiv1N(int d1, int zI)
		{
			// The divisor goes through DivIntSIN, the same division PowISI uses to halve its
			// exponent.
			MultiSI d1S = new MultiSI(2);
			MultiID.SetTo1SI(d1, d1S);
			RDivSIN(d1S, zI);
			MultiID.DoneSI(d1S);
		}

		public static void Div1SIN(MultiSI u, int d1, int zI)
		{
    		Calc.SetToN(u, zI);
    		RDiv1N(d1, zI);
		}

		public static void RDivSIN(MultiSI d, int zI)
		{
    		DivIntSIN(Common.nList[zI], d, zI);
		}

		public static void FacNSI(MultiSI x, int zI, bool MFlag, int fMBI)
		{
			// The four-word copy SIx lets fMC be changed during the work without touching x.
			MultiSI SIx = new MultiSI(4);

			/* calculate the factorial of x  */

			/* test the number of digits and set an appropriate default precision
		 	 * to produce an accurate answer
		 	 *
		 	 * if MFlag is true, MFlag is used for staight operation, don't overwrite it
		 	 *                   FMC is used as given, don't overwrite it
		*/

			SIx &= x;

			// Without a modulus, fMC is replaced by the FacFMC estimate for this factorial only
			// and restored afterwards; with a modulus the caller's fMC is kept.
			if (!MFlag) {
		    	int FMCSave;
		    	MultiSI DI;

		    	FMCSave = Calc.fMC;
		    	Calc.fMC = FacFMC(SIx, false);

		    	DI = new MultiSI(4);
		    	FacSNSI(SIx, zI, MFlag, fMBI);
		    	MultiID.DoneSI(DI);
		    	Calc.fMC = FMCSave;
			} else {
		   	    FacSNSI(SIx, zI, MFlag, fMBI);
			}

			MultiID.DoneSI(SIx);
		}

		public static int FacFMC(MultiSI x, bool MFlag)
		{ 
			//Calculates the word capacity (fMC) to use for the factorial of x

			int fMCS;

			// Values below 14 get the minimum of two words.
			if (x - 14 < MultiID.sZero) {
		    	fMCS = 2;
			} else {
			    fMCS = Calc.fMC;
			    int tI;
			    Common.InitNAdd (5, "FacFMC-tI", out tI);
				
			    // The estimate is worked out with fMC at 4 words, and the caller's capacity is
			    // restored right after reading it as a double.
			    Calc.fMC = 4;
			    RMulSIN(x, tI);
			    RDiv1N(MultiID.muDMax, tI);
			
			    double a;
			
			    MultiID.GetDbSI(out a, Common.nList[tI]);
			    Calc.fMC = fMCS;
			    
			    // The estimate only lowers the capacity unless MFlag is set. E.g. a = 37.6 with
			    // fMC 50 gives 38; with fMC 20 and MFlag false it stays 20. The result is never
			    // below 2.
			    if (a < fMCS || MFlag) {
			        fMCS = (int)a + 1;
			    }
			    
			    if (fMCS < 2) {
			        fMCS = 2;
			    }
			    
			    Common.LDelete(tI);
			}
			
			MultiID.ADiag("FacFMC: FMC = " + fMCS);

			return fMCS;
		}

		public static void FacSNSI(MultiSI x, int zI, bool MFlag, int fMBI)
		{
			MultiSI a = new MultiSI(4);
			MultiSI aDone = new MultiSI(4);

			a &= x;

			MultiSI k = new MultiSI(4);
			k &= 2;

			// The product starts at 1, so any value below 2 yields 1, since the loop never runs.
			SetTo1N(1, zI);
    
			MultiID.nDone = 0;
			MultiID.nToGo = long.MaxValue;

			// aDone holds long.MaxValue, so the count left is published only once it fits in a
			// long for GetExSI.
			aDone &= long.MaxValue;

			while (k <= a)
			{
				if (MFlag) {
		    		// In modulus mode, capacity grows to the sum of both word counts before
		    		// multiplying, so the product is not cut short before reduction.
		    		int i = k.N + Common.nList[zI].N;
		    		if (Calc.fMC < i) {
		        		Calc.fMC = i;
		    		}
				}

				MulSIN(k, Common.nList[zI], zI);

				if (MFlag) {
			    		ModSIN(Common.nList[zI], Common.nList[fMBI], zI);
			    		// Once the reduced product is zero, every later product stays zero, so the
			    		// loop stops early.
			    		if (MultiID.ZTestSI(Common.nList[zI])) { 
			        		break;
			    		}
				}

		    	if (MultiID.muAbort) {

					MultiID.WriteLn("Factorial function aborted by operator, " + MultiID.nToGo + " multiplies to go");

					 //End the calculation here...
					 Calc.ClearN(zI);
		    		 break;
				}

				k += 1;
				MultiID.nDone++;

				if (MultiID.statReq2) 
				{
					if (a - k < aDone) {
		        		long i;
		        		MultiID.GetExSI(out i, a - k);
		        		MultiID.nToGo = i + 1;
		    		}
		    		MultiID.WritenDone("FacSNF:");
				}
			}

			MultiID.nToGo = 0;

			MultiID.DoneSI(k);
			MultiID.DoneSI(aDone);
			MultiID.DoneSI(a);
		}

		/// <summary>
		/// Splits the range at c = (a+b)/2 and multiplies the two halves, multiplying directly when
		/// kk is 3 or less. Example a = 10, b = 4: kk = 6, c = 7, PMr(10,7) = 10*9*8 = 720,
		/// PMr(7,4) = 7*6*5 = 210, product 151200.
		/// </summary>
		public static MultiSI PMr(MultiSI a, MultiSI b, int fMBI)
		{
		/* Returns the partial product a times (a-1) times (a-2) ... times (b+1)
    	 * PMr is intended to be a recursive function, so changes should be
    	 * carefullly considered
		 */

			if (MultiID.muErr || MultiID.muAbort) {
		    	return MultiID.sZero;
			}

			MultiSI x = new MultiSI(a.N);
			x &= a - b;

			long kk;
			MultiID.GetExSI(out kk, x);

			MultiID.DoneSI(x);

			MultiSI a_1 = new MultiSI(1);
			MultiSI a_a = new MultiSI(1);
			MultiSI a_m = new MultiSI(1);

			if (kk > 3) {
			    MultiSI c = new MultiSI(a.N + 1);
			    c &= (a + b) / 2;

				// With a modulus the halves are stored first, so fMC can be grown to their
				// combined word count before they are multiplied.
				if (fMBI != 0) {
			    	Calc.SetToNM(PMr(a, c, fMBI), a_a);
			    	Calc.SetToNM(PMr(c, b, fMBI), a_m);

			    	int i = a_a.N + a_m.N;
			    	if (Calc.fMC < i) {
					Calc.fMC = i;
			    	}

			    	Calc.SetToNM(a_a * a_m, a_1);
				} else {
					Calc.SetToNM(PMr(a, c, fMBI) * PMr(c, b, fMBI), a_1);
				}

			    if (fMBI != 0) {
					Mod(a_1, Common.nList[fMBI], a_1);
			    }

			    // currK is tested against maxK minus the step before adding, so it is capped at
			    // maxK instead of passing it.
			    if (MultiID.currK > MultiID.maxK - kk) {
			        MultiID.currK = MultiID.maxK;
			    } else {
			        MultiID.currK += kk;
			    }
			} else {
			    a_1 &= a;
			    
			    if (fMBI != 0) {
				Mod(a_1, Common.nList[fMBI], a_1);
			    }
			    
			    if (MultiID.currK > MultiID.maxK - 1) {
			        MultiID.currK = MultiID.maxK;
			    } else {
			        MultiID.currK++;
			    }
			    
			    if (kk > 1) {
			        if (fMBI != 0) {
							int i = a_1.N + a.N;
							if (Calc.fMC < i) {
				    		Calc.fMC = i;
							}
			        }
			        
			        a_1 *= (a - 1);
				if (fMBI != 0) {
					Mod(a_1, Common.nList[fMBI], a_1);
	            		}
			        
			        if (MultiID.currK > MultiID.maxK - 3) {
			            MultiID.currK = MultiID.maxK;
			        } else {
			            MultiID.currK += 3;
			        }
			    }

			    if (kk > 2) {
					if (fMBI != 0) {
							int i = a_1.N + a.N;
							if (Calc.fMC < i) {
				    		Calc.fMC = i;
							}
			        }
					
					a_1 *= (a - 2);

					if (fMBI != 0) {
						Mod(a_1, Common.nList[fMBI], a_1);
		    		}
							
			        if (MultiID.currK > MultiID.maxK - 4) {
			            MultiID.currK = MultiID.maxK;
			        } else {
			            MultiID.currK += 4;
			        }
			    }
			}

			MultiID.ReportPct();
			return a_1;
		} /* end PMr */


		public static void Fac2SIN(MultiSI a, MultiSI b, int zI, bool MFlag)
		{
			// The flag pattern here also serves the two routines below. With MFlag, the modulus
			// slot is found and checked to be scalar, then loaded by SetFMB; without it, fMB is
			// cleared.
			int fMBI = 0;

			//if MFlag is false, then fMB is cleared, so no modulus is used.
			//if MFlag is true,  then fMB is set from the named number FMB.

			if (MFlag && !Common.FMBIok(zI, out fMBI)) {
			    return;
			}

			if (MFlag && Common.nList[fMBI].Rs != 0) {
			    MultiJD.ErrFMBNotScalar();
			    return;
			}
			
			if (MFlag) {
			    Calc.SetFMB();
			} else {
			    MultiID.ClearSI(MultiID.fMB);
			}
				
			MultiID.Fac2SI(a, b, Common.nList[zI]);
				
    		Calc.NormN(zI);
		}

		public static void FacSIN(MultiSI x, int zI, bool MFlag, int fMBI)
		{
			//if MFlag is false, then fMB is cleared, so no modulus is used.
			//if MFlag is true,  then fMB is set from the named number FMB.

			if (MFlag && !Common.FMBIok(zI, out fMBI)) {
			    return;
			}

			if (MFlag && Common.nList[fMBI].Rs != 0) {
			    MultiJD.ErrFMBNotScalar();
			    return;
			}
			
			if (MFlag) {
			    Calc.SetFMB();
			} else {
			    MultiID.ClearSI(MultiID.fMB);
			}
				
			MultiID.FacMBiSI(x, Common.nList[zI]);
				
    		Calc.NormN(zI);
		}

		public static void FacSSIN(MultiSI x, int zI, bool MFlag, int fMBI)
		{
			//if MFlag is false, then fMB is cleared, so no modulus is used.
			//if MFlag is true,  then fMB is set from the named number FMB.

			if (MFlag && !Common.FMBIok(zI, out fMBI)) {
			    return;
			}

			if (MFlag && Common.nList[fMBI].Rs != 0) {
			    MultiJD.ErrFMBNotScalar();
			    return;
			}
			
			if (MFlag) {
			    Calc.SetFMB();
			} else {
			    MultiID.ClearSI(MultiID.fMB);
			}
				
			MultiID.FacMBSI(x, Common.nList[zI]);
				
    		Calc.NormN(zI);
		}
		
		/// <summary>
		/// Computes x - (x/y)*y in a scratch slot. Example x = 7, y = 3 with x/y giving 2: 2*(-3) +
		/// 7 = 1, same sign as y and below 3, so z = 1. A result whose sign differs from y's, or
		/// whose magnitude reaches |y|, is cleared to 0.
		/// </summary>
		public static void Mod(MultiSI x, MultiSI y, MultiSI z)
		{
			MultiSI SIy = new MultiSI(y.N);
			
			// The copy lets y's sign flag be cleared for the magnitude comparison below without
			// changing the caller's y.
			SIy &= y;

			/* x - int(x/y) * y */

			int sI;
			
			Common.InitNAdd(1, "Mod-tI", out sI);
			
			Calc.SetToN(x / y, sI);

			RMulSIN(-y, sI);
			XICommon.RAddSIN(x, sI);

			Calc.SetToNM((MultiSI)Common.nList[sI], z);

			if (z.S != SIy.S) {
			    MultiID.ClearSI(z);
			} else {
			    SIy.S = false;
			    Common.nList[sI].S = false;
			    if ((MultiSI)Common.nList[sI] >= SIy) {
					MultiID.ClearSI(z);
			    }
			}

			Common.LDelete(sI);
		}

		public static void ModSIN(MultiSI x, MultiSI y, int zI)
		{
			MultiSI SIz = new MultiSI();

    		MultiID.ModSI(x, y, SIz);
    		Calc.SetToN(SIz, zI);
		}


		public static void RModSIN(MultiSI x, int zI)
		{
			ModSIN(Common.nList[zI], x, zI);
		}

		/// <summary>
		/// Works on copies with their signs dropped and alternates the remainder between them.
		/// Example 48 and 18: x = 48 mod 18 = 12, y = 18 mod 12 = 6, x = 12 mod 6 = 0, so z = 6.
		/// </summary>
		public static void GCD(MultiSI a, MultiSI b, MultiSI z)
		{
		//http://www.utm.edu/research/primes/glossary/Euclid'sAlgorithm.html

			 if (MultiID.ZTestSI(a)) {
			 	Calc.SetToNM(b, z);  //gcd(0,b) = b
			 	return;
			 }

			 if (MultiID.ZTestSI(b)) {
			 	Calc.SetToNM(a, z);  //gcd(a,0) = a
			 	return;
			 }

			 bool done = false;

			 int xPos = 0;  //Used for debugging

			 int i = 0;
			
			 MultiSI x = new MultiSI();
			 MultiSI y = new MultiSI();
			
			 Calc.SetToNM(a, x);
			 Calc.SetToNM(b, y);

			 x.S = false;
			 y.S = false;

			 if (MultiID.debug) {
			    Common.SingleSpace();
			 }

			 while(!done)
			 {
			    i++;

			    // Odd steps reduce x by y and even steps reduce y by x; whichever turns zero
			    // leaves the gcd in the other.
			    if ((i & 1) != 0) {
			        MultiID.ModSI(x, y, x);
			        if (MultiID.debug) {
			            MultiID.WriteT(i + " ", ref xPos);
			            MultiID.WriteSI(x, ref xPos);
			            MultiID.WriteLn();
			            xPos = 0;
			        }
			        if (MultiID.ZTestSI(x)) {
			            Calc.SetToNM(y, z);
			            done = true;
			        }
			    } else {
			        MultiID.ModSI(y, x, y);
			        if (MultiID.debug) {
			            MultiID.WriteT(i + " ", ref xPos);
			            MultiID.WriteSI(y, ref xPos);
			            MultiID.WriteLn();
			            xPos = 0;
			        }
			        if (MultiID.ZTestSI(y)) {
			            Calc.SetToNM(x, z);
			            done = true;
			        }
			    }
			}
		} /*End GCD*/

		public static void GCDSIN(MultiSI a, MultiSI b, int zI)
		{
			MultiSI SIz = new MultiSI();
			
			GCD(a, b, SIz);

    		Calc.SetToN(SIz, zI);

			//http://en.wikipedia.org/wiki/GCD
		}

		public static void LCM(MultiSI a, MultiSI b, MultiSI z)
		{
			MultiSI d = new MultiSI();

			GCD(a, b, d);

			// lcm = a*b/gcd; when both inputs are zero the gcd is zero, and so is the lcm.
			Calc.SetToNM(MultiID.ZTestSI(d) ? d : a * b / d, z);
		}

		public static void LCMSIN(MultiSI a, MultiSI b, int zI)
		{
			MultiSI SIz = new MultiSI();
			
			LCM(a, b, SIz);

    		Calc.SetToN(SIz, zI);

		}
		public static void NotSIN(MultiSI x, int zI)
		{
		    // The zero test is taken before the slot is cleared, which matters when x refers to
		    // the slot's own value.
		    bool IsZ = MultiID.ZTestSI(x);

		    Calc.ClearN(zI);

		    if (IsZ) {
		        Common.nList[zI].V[0] = 1;
		    }
		}
	}
}

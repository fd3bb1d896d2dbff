/*
 * Carries out the calculator's stack operations on matrices. Operands arrive as MultiJ values, and
 * an Rs of zero marks a scalar. Scalar-with-scalar cases go to XICommon, XICalLst or Calc;
 * everything else is walked element by element and written into the stack entry Common.nList[zI].
 * Element-wise methods accept a scalar with a matrix, a matrix with a scalar, or two matrices of
 * the same shape, and reshape the target with MatrixN only when its size differs. Per-element
 * scratch values sit in temporary entries from Common.InitNAdd that are released with
 * Common.LDelete on each exit, and MultiID.muErr stops the loop at the first failing element.
 * Secondary results go to named entries such as Re, X1 and Y1, user row and column numbers are
 * one-based through uFirst, and determinants share the static permutation state, so InitPerm must
 * run before VisitPerm.
 */
namespace MyNamespace
{
	using System;
	using System.IO;

	// XJCalLst.cs	 =================================================

	/// Class containing several methods that mix matrices and scalars

	public partial class XJCalLst
		{

		// static attributes:
		public static bool swapped;    // for sorting a matrix
		/// <summary>
		/// Counts the leaves VisitPerm has reached since the last InitPerm; DeterminantMul shows
		/// it as the term's number in debug mode.
		/// </summary>
		public static int countPerm;
		/// <summary>
		/// Current recursion depth of VisitPerm; InitPerm sets it to -1 so the root call lands at
		/// depth 0, and a leaf is reached when it equals vPerm.Length.
		/// </summary>
		public static int nowPerm;
		/// <summary>
		/// Offset between the one-based numbers users type and zero-based array indices; the
		/// constructor sets it to 1, and it keeps the default 0 until an instance is created.
		/// </summary>
		public static int uFirst;
		/// <summary>
		/// Permutation under construction: vPerm[i] holds the depth (1..n) at which position i was
		/// chosen, and 0 marks a free position.
		/// </summary>
		public static int[] vPerm;

		public XJCalLst()	// constructor
			{
			uFirst = 1;
			}

		// two-dimensional methods:

		/// Trace of a matrix
		public static void Trace(MultiJ x, MultiJ z)
			{
			// A scalar has no trace, so Rs of zero is rejected before any summing starts.
			if(x.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return;
				}
			MultiSI a = new MultiSI();
			// Sums the leading diagonal only as far as the shorter side, so non-square input is
			// accepted: a 2x3 matrix with x[0,0] = 1 and x[1,1] = 5 gives 6.
			int itrs = Math.Min(x.Rs, x.Cs);
			for(int ir=0; ir<itrs; ir++)
				a += x.E[ir, ir];
			Calc.SetToNM(a, z);
			}

		/// Trace of a matrix on top of stack
		public static void TraceN(MultiJ x, int zI)
			{
			if(x.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return;
				}
			// The check above already returned for scalars, so Trace always fills a here before it
			// is stored at zI.
			MultiJ a = new MultiJ();
			Trace(x, a);
			Calc.SetToN(a, zI);
			}

		/// Is on top of stack a diagonal matrix?
		public static void IsDiagN(MultiJ x, int zI)

			{	// Test if x is a diagonal matrix
			// Scalars and non-square matrices are answered by clearing zI, with no flag written.
			if(x.Rs == 0 || x.Rs != x.Cs)
				{
				Calc.ClearN(zI);
				return;
				}
			// lItF stays 1 until a nonzero off-diagonal entry is found; the diagonal itself is
			// never examined, so a zero matrix counts as diagonal.
			int lItF = 1;
			for(int ir=0; ir<x.Rs; ir++)
				{
				for(int ic=0; ic<x.Cs; ic++)
					{
					if(ir == ic || x.E[ir, ic] == MultiJD.mZero)
						continue;
					lItF = 0;
					break;
					}
				// Leaves the outer loop as soon as the inner loop has found an offending entry.
				if(lItF == 0)
					break;
				}
			// The answer is a cleared scalar whose V[0] is then set to the 0 or 1 flag.
			Calc.ClearN(zI);
			Common.nList[zI].V[0] = lItF;
			return;
			}

		/// Pascal's triangle directly to location on stack
		public static void PascalN(MultiJ x, int zI)
			{	// returns matrix of Bionomial coefficients
			// n is read before the scalar check, but it is used only after that check and the n >=
			// 1 test both pass.
			MultiJD.Get1J(out int n, x);
			if(x.Rs != 0)
				{
				MultiJD.ErrNotScalar();
				return;
				}
			if(n < 1)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			MultiSI iR = new MultiSI(1);
			MultiSI iC = new MultiSI(1);
			MultiSI z = new MultiSI(1);
			// Shapes zI as n by n first, then fills each element with Bino(row, column) on
			// zero-based indices, so row 2 receives Bino(2,0), Bino(2,1) and Bino(2,2).
			MatrixN(n, n, zI);
			for(int ir=0; ir<n; ir++)
				{
				// iR and iC are reused big-number holders that are loaded with the loop indices
				// through the &= operator.
				iR &= ir;
				for(int ic=0; ic<n; ic++)
					{
					iC &= ic;
					Calc.Bino(iR, iC, z);
					// A failing Bino stops here and leaves the partly filled matrix at zI.
					if(MultiID.muErr)
						return;
					Calc.SetToNM(z, Common.nList[zI].E[ir, ic]);
					}
				}
			}

		/// Create a diagonal matrix directly to location on stack
		public static void DiagonalN(MultiJ x, int zI)
			{
			// MultiJD.Diagonal builds the result from x, and it is stored straight to zI.
			Calc.SetToN(MultiJD.Diagonal(x), zI);
			return;
			}

		/// Column deletion of matrix
		public static void Del(MultiJ x, int c, MultiJ z)
			{
			// c is zero-based here. An index outside the matrix returns x unchanged rather than
			// reporting an error; DelN validates first, so this path is reached only by other
			// callers.
			if(c < 0 || c >= x.Cs)
				{
				Calc.SetToNM(x, z);
				return;
				}
			// Deleting the only column leaves nothing, so the result is the scalar zero.
			if(x.Cs == 1)
				{
				Calc.SetToNM(MultiJD.mZero, z);
				return;
				}
			// The result has one column fewer. Columns before c keep their index and later ones
			// shift left by one, so deleting c = 1 from three columns keeps source columns 0 and 2
			// as 0 and 1.
			MultiJ lW = new MultiJ(1, x.Rs, x.Cs - 1);
			for(int ir=0; ir<x.Rs; ir++)			// before deletion
				for(int ic=0; ic<c; ic++)
					Calc.SetToNM(x.E[ir, ic], lW.E[ir, ic]);
			for(int ir=0; ir<x.Rs; ir++)			// after deletion
				for(int ic=c+1; ic<x.Cs; ic++)
					Calc.SetToNM(x.E[ir, ic], lW.E[ir, ic-1]);
			Calc.SetToNM(lW, z);
			}

		/// Col deletion of matrix on top of stack
		public static void DelN(MultiJ x, MultiJ y, int zI)
			{
			// c is read first, checked against the one-based range 1..Cs, and only then converted
			// to zero-based.
			MultiJD.Get1J(out int c, y);
			if(x.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return;
				}
			if(y.Rs != 0)
				{
				MultiJD.ErrNotScalar();
				return;
				}
			if(c < 1 || c > x.Cs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			// With uFirst = 1, user column 2 becomes array column 1.
			c -= uFirst;		// counting from zero
			// Del builds its result apart from x, so x is fully read before the result replaces
			// zI.
			MultiJ z = new MultiJ();
			Del(x, c, z);
			Calc.SetToN(z, zI);
			}

		/// Row deletion of matrix
		public static void DelR(MultiJ x, int r, MultiJ z)
			{
			// Row counterpart of Del: r is zero-based, an out-of-range r returns x unchanged, and
			// removing the only row gives scalar zero.
			if(r < 0 || r >= x.Rs)
				{
				Calc.SetToNM(x, z);
				return;
				}
			if(x.Rs == 1)
				{
				Calc.SetToNM(MultiJD.mZero, z);
				return;
				}
			// Rows above r keep their index; rows below r move up by one.
			MultiJ lW = new MultiJ(1, x.Rs - 1, x.Cs);
			for(int ir=0; ir<r; ir++)				// before deletion
				for(int ic=0; ic<x.Cs; ic++)
					Calc.SetToNM(x.E[ir, ic], lW.E[ir, ic]);
			for(int ir=r+1; ir<x.Rs; ir++)		// after deletion
				for(int ic=0; ic<x.Cs; ic++)
					Calc.SetToNM(x.E[ir, ic], lW.E[ir-1, ic]);
			Calc.SetToNM(lW, z);
			return;
			}

		/// Row deletion on top of stack
		public static void DelRN(MultiJ x, MultiJ y, int zI)
			{
			// Validation order matches DelN, but r is checked against the row count.
			MultiJD.Get1J(out int r, y);
			if(x.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return;
				}
			if(y.Rs != 0)
				{
				MultiJD.ErrNotScalar();
				return;
				}
			if(r < 1 || r > x.Rs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			r -= uFirst;		// counting from zero
			MultiJ z = new MultiJ();
			DelR(x, r, z);
			Calc.SetToN(z, zI);
			return;
			}

		/// Extract a column to top of stack
		public static void ExtractN(MultiJ x, MultiJ y, int zI)
			{
			// Validates as DelN does, then copies column c into an Rs by 1 matrix.
			MultiJD.Get1J(out int c, y);
			if(x.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return;
				}
			if(y.Rs != 0)
				{
				MultiJD.ErrNotScalar();
				return;
				}
			if(c < 1 || c > x.Cs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			c -= uFirst;		// counting from zero
			int wI;
			// The column is assembled in a temporary stack entry and only then stored at zI, so zI
			// is not changed while x is still being read; the temporary is released right after.
			Common.InitNAdd(1, "ExtractN-tI", out wI);
			MatrixN(x.Rs, 1, wI);
			for(int ir=0; ir<x.Rs; ir++)
				Calc.SetToNM(x.E[ir, c], Common.nList[wI].E[ir, 0]);
			Calc.SetToII(wI, zI);
			Common.LDelete(wI);
			return;
			}

		/// Extract a row to top of stack
		public static void ExtractRN(MultiJ x, MultiJ y, int zI)
			{
			// Same as ExtractN, but the result is a 1 by Cs matrix holding row r.
			MultiJD.Get1J(out int r, y);
			if(x.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return;
				}
			if(y.Rs != 0)
				{
				MultiJD.ErrNotScalar();
				return;
				}
			if(r < 1 || r > x.Rs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			r -= uFirst;		// counting from zero
			int wI;
			Common.InitNAdd(1, "ExtractRN-tI", out wI);
			MatrixN(1, x.Cs, wI);
			for(int ic=0; ic<x.Cs; ic++)
				Calc.SetToNM(x.E[r, ic], Common.nList[wI].E[0, ic]);
			Calc.SetToII(wI, zI);
			Common.LDelete(wI);
			return;
			}

		/// Concatenate Matrices
		public static void ConcatN(MultiJ x, MultiJ y, int zI)
			{	// concatenate columns of last two stack entries
			if(x.Rs == 0 || y.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return;
				}
			if(x.Rs != y.Rs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			int wI;
			Common.InitNAdd(1, "ConcatN-tI", out wI);
			MatrixN(x.Rs, x.Cs + y.Cs, wI);
			for(int ir=0; ir<x.Rs; ir++)
				for(int ic=0; ic<x.Cs; ic++)
					Calc.SetToNM(x.E[ir, ic], Common.nList[wI].E[ir, ic]);
			// y's columns follow x's: with x 2x2 and y 2x3, y[ir,0] lands in column 2 of the 2x5
			// result.
			for(int ir=0; ir<y.Rs; ir++)
				for(int ic=0; ic<y.Cs; ic++)
					Calc.SetToNM(y.E[ir, ic], Common.nList[wI].E[ir, ic+x.Cs]);
			Calc.SetToII(wI, zI);
			Common.LDelete(wI);
			return;
			}

		/// Vertical concatenation of matrices
		public static void ConcatRN(MultiJ x, MultiJ y, int zI)
			{	// concatenate rows of last two stack entries
			// Vertical joining needs matching column counts, and the result has x.Rs + y.Rs rows.
			if(x.Rs == 0 || y.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return;
				}
			if(x.Cs != y.Cs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			int wI;
			Common.InitNAdd(1, "ConcatRN-tI", out wI);
			MatrixN(x.Rs + y.Rs, x.Cs, wI);
			for(int ir=0; ir<x.Rs; ir++)
				for(int ic=0; ic<x.Cs; ic++)
					Calc.SetToNM(x.E[ir, ic], Common.nList[wI].E[ir, ic]);
			for(int ir=0; ir<y.Rs; ir++)
				for(int ic=0; ic<y.Cs; ic++)
					Calc.SetToNM(y.E[ir, ic], Common.nList[wI].E[ir+x.Rs, ic]);
			Calc.SetToII(wI, zI);
			Common.LDelete(wI);
			return;
			}

		/// Horizontal insertion of matrices
		public static void InsertN(MultiJ x, MultiJ y, MultiJ cF, int zI)
			{	// position in 3rd from top of stack, insert in 2nd from top into top of stack:
			// c is the one-based column before which y is inserted; c = Cs + 1 appends y after the
			// last column.
			MultiJD.Get1J(out int c, cF);
			if(x.Rs == 0 || y.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return;
				}
			if(cF.Rs != 0)
				{
				MultiJD.ErrNotScalar();
				return;
				}
			if(x.Rs != y.Rs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			if(c < 1 || c > x.Cs + 1)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			c -= uFirst;
			int wI;
			Common.InitNAdd(1, "InsertN-tI", out wI);
			// Three passes fill the result: x's columns before c, then all of y from column c,
			// then the rest of x shifted right by y.Cs. For x 2x3, y 2x1 and user c = 2, x column
			// 0 stays at 0, y goes to 1, and x columns 1 and 2 go to 2 and 3.
			MatrixN(x.Rs, x.Cs + y.Cs, wI);
			for(int ir=0; ir<x.Rs; ir++)			// before insertion
				for(int ic=0; ic<c; ic++)				// same rows and columns
					Calc.SetToNM(x.E[ir, ic], Common.nList[wI].E[ir, ic]);
			for(int ir=0; ir<y.Rs; ir++)			// the insertion
				for(int ic=0; ic<y.Cs; ic++)
					Calc.SetToNM(y.E[ir, ic], Common.nList[wI].E[ir, ic+c]);
			// y.Rs equals x.Rs by the check above, so this pass covers every row of x.
			for(int ir=0; ir<y.Rs; ir++)			// after insertion
				for(int ic=c; ic<x.Cs; ic++)
					Calc.SetToNM(x.E[ir, ic], Common.nList[wI].E[ir, ic + y.Cs]);
			Calc.SetToII(wI, zI);
			Common.LDelete(wI);
			return;
			}

		/// Vertical insertion of matrices
		public static void InsertRN(MultiJ x, MultiJ y, MultiJ rF, int zI)
			{	// position in 3rd from top of stack, insert in 2nd from top into top of stack:
			// r is the one-based row before which y's rows are inserted; r = Rs + 1 appends them
			// below.
			MultiJD.Get1J(out int r, rF);
			if(x.Rs == 0 || y.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return;
				}
			if(rF.Rs != 0)
				{
				MultiJD.ErrNotScalar();
				return;
				}
			if(x.Cs != y.Cs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			if(r < 1 || r > x.Rs + 1)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			r -= uFirst;
			int wI;
			Common.InitNAdd(1, "InsertRN-tI", out wI);
			// Fills x's rows before r, then y's rows, then the remaining x rows shifted down by
			// y.Rs.
			MatrixN(x.Rs + y.Rs, x.Cs, wI);
			for(int ir=0; ir<r; ir++)						// before insertion
				for(int ic=0; ic<x.Cs; ic++)				// same rows and columns
					Calc.SetToNM(x.E[ir, ic], Common.nList[wI].E[ir, ic]);
			for(int ir=0; ir<y.Rs; ir++)					// the insertion
				for(int ic=0; ic<y.Cs; ic++)
					Calc.SetToNM(y.E[ir, ic], Common.nList[wI].E[ir+r, ic]);
			// y.Cs equals x.Cs by the check above, so this pass covers every column of x.
			for(int ir=r; ir<x.Rs; ir++)					// after insertion
				for(int ic=0; ic<y.Cs; ic++)
					Calc.SetToNM(x.E[ir, ic], Common.nList[wI].E[ir + y.Rs, ic]);
			Calc.SetToII(wI, zI);
			Common.LDelete(wI);
			return;
			}

		/// Size of a matrix: replace top of stack with its numbers of rows and columns
		public static void RSizeN(int zI)
			{
			// Replaces the entry at zI with a 1 by 2 matrix [rows, columns], so a 3x4 matrix
			// becomes [3, 4]; a scalar is only cleared.
			int rs = Common.nList[zI].Rs;
			if(rs == 0)
				{
				Calc.ClearN(zI);
				return;
				}
			// Both sizes are read before MatrixN reshapes zI, which would otherwise lose them.
			int cs = Common.nList[zI].Cs;
			MatrixN(1, 2, zI);
			// The &= operator loads each integer size into its element.
			Common.nList[zI].E[0, 0] &= rs;
			Common.nList[zI].E[0, 1] &= cs;
			}

		/// Repeated row and column reversal
		public static void RevN(int yI, int zI)
			{
			// Four cases, chosen by which operands are matrices: both scalar, y scalar with z
			// matrix, z scalar with y matrix, or two matrices of the same shape. The result always
			// ends up at zI.
			int iyRs = Common.nList[yI].Rs;
			int izRs = Common.nList[zI].Rs;
			int iyCs = Common.nList[yI].Cs;
			int izCs = Common.nList[zI].Cs;
			if(iyRs == 0 && izRs == 0)
				{
				// With both operands scalar, XICommon.RevN works directly on the stack entries.
				XICommon.RevN(zI, yI, zI);
				return;
				}
			int wI, lIr, lIc;
			// y scalar, z matrix: each element of z is staged in a scalar temporary, processed
			// with the same y, and written back in place.
			if(iyRs == 0)
				{
				Common.InitNAdd(1, "RevN-tzI", out wI);
				for(lIr=0; lIr<izRs; lIr++)
					for(lIc=0; lIc<izCs; lIc++)
						{
						Calc.SetToNM(Common.nList[zI].E[lIr, lIc], Common.nList[wI]);
						XICommon.RevN(wI, yI, wI);
						// On error the temporary is released, and z keeps the elements already
						// processed.
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				Common.LDelete(wI);
				return;
				}
			int wW1, wW2, wW3;
			// z scalar, y matrix: the scalar z is saved to wW3 before zI is reshaped to y's size.
			// Each element then gets a fresh copy in wW2, because RevN writes its result into that
			// target.
			if(izRs == 0)
				{
				Common.InitNAdd(1, "RevN-tyI", out wW1);
				Common.InitNAdd(1, "RevN-tzI", out wW2);
				Common.InitNAdd(1, "RevN-tzI", out wW3);
				Calc.SetToNM(Common.nList[zI], Common.nList[wW3]);
				MatrixN(iyRs, iyCs, zI);
				// zI now has y's shape, so the loops walk the rows and columns of y.
				for(lIr=0; lIr<iyRs; lIr++)
					for(lIc=0; lIc<iyCs; lIc++)
						{
						Calc.SetToNM(Common.nList[yI].E[lIr, lIc], Common.nList[wW1]);
						Calc.SetToNM(Common.nList[wW3], Common.nList[wW2]);
						XICommon.RevN(wW2, wW1, wW2);
						if(MultiID.muErr)
							{
							Common.LDelete(wW3);
							Common.LDelete(wW2);
							Common.LDelete(wW1);
							return;
							}
						Calc.SetToNM(Common.nList[wW2], Common.nList[zI].E[lIr, lIc]);
						}
				Common.LDelete(wW3);
				Common.LDelete(wW2);
				Common.LDelete(wW1);
				return;
				}
			// Two matrices must agree in both dimensions.
			if(iyRs != izRs || iyCs != izCs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			Common.InitNAdd(1, "RevN-tyI", out wW1);
			Common.InitNAdd(1, "RevN-tzI", out wW2);
			for(lIr=0; lIr<iyRs; lIr++)
				for(lIc=0; lIc<iyCs; lIc++)
					{
					// Each pair of elements is staged in scalar temporaries, and the result is
					// written back over z's element.
					Calc.SetToNM(Common.nList[yI].E[lIr, lIc], Common.nList[wW1]);	// element
					Calc.SetToNM(Common.nList[zI].E[lIr, lIc], Common.nList[wW2]);
					XICommon.RevN(wW2, wW1, wW2);
					if(MultiID.muErr)
						{
						Common.LDelete(wW2);
						Common.LDelete(wW1);
						return;
						}
					Calc.SetToNM(Common.nList[wW2], Common.nList[zI].E[lIr, lIc]);
					}
			Common.LDelete(wW2);
			Common.LDelete(wW1);
			return;
			}

		/// Repeated end around row and column shift
		public static void RRIntN(int yI, int zI)
			{
			// Same four-case structure as RevN. Calc.RRIntN takes the scalar pair as (y, z) and
			// its result is read from the second entry.
			int iyRs = Common.nList[yI].Rs;
			int izRs = Common.nList[zI].Rs;
			int iyCs = Common.nList[yI].Cs;
			int izCs = Common.nList[zI].Cs;
			if(iyRs == 0 && izRs == 0)
				{
				Calc.RRIntN(yI, zI);
				return;
				}
			int wI, lIr, lIc;
			if(iyRs == 0)
				{
				Common.InitNAdd(1, "RRIntN-tzI", out wI);
				for(lIr=0; lIr<izRs; lIr++)
					for(lIc=0; lIc<izCs; lIc++)
						{
						Calc.SetToNM(Common.nList[zI].E[lIr, lIc], Common.nList[wI]);
						Calc.RRIntN(yI, wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				Common.LDelete(wI);
				return;
				}
			int wW1, wW2, wW3;
			if(izRs == 0)
				{
				Common.InitNAdd(1, "RRIntN-tyI", out wW1);
				Common.InitNAdd(1, "RRIntN-tzI", out wW2);
				Common.InitNAdd(1, "RRIntN-tzI", out wW3);
				// The scalar z is saved before zI is reshaped to y's size, and wW2 receives a
				// fresh copy for each element.
				Calc.SetToNM(Common.nList[zI], Common.nList[wW3]);
				MatrixN(iyRs, iyCs, zI);
				for(lIr=0; lIr<iyRs; lIr++)
					for(lIc=0; lIc<iyCs; lIc++)
						{
						Calc.SetToNM(Common.nList[yI].E[lIr, lIc], Common.nList[wW1]);
						Calc.SetToNM(Common.nList[wW3], Common.nList[wW2]);
						Calc.RRIntN(wW1, wW2);
						if(MultiID.muErr)
							{
							Common.LDelete(wW3);
							Common.LDelete(wW2);
							Common.LDelete(wW1);
							return;
							}
						Calc.SetToNM(Common.nList[wW2], Common.nList[zI].E[lIr, lIc]);
						}
				Common.LDelete(wW3);
				Common.LDelete(wW2);
				Common.LDelete(wW1);
				return;
				}
			if(iyRs != izRs || iyCs != izCs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			Common.InitNAdd(1, "RRIntN-tyI", out wW1);
			Common.InitNAdd(1, "RRIntN-tzI", out wW2);
			for(lIr=0; lIr<iyRs; lIr++)
				for(lIc=0; lIc<iyCs; lIc++)
					{
					Calc.SetToNM(Common.nList[yI].E[lIr, lIc], Common.nList[wW1]);	// element
					Calc.SetToNM(Common.nList[zI].E[lIr, lIc], Common.nList[wW2]);
					Calc.RRIntN(wW1, wW2);
					if(MultiID.muErr)
						{
						Common.LDelete(wW2);
						Common.LDelete(wW1);
						return;
						}
					Calc.SetToNM(Common.nList[wW2], Common.nList[zI].E[lIr, lIc]);
					}
			Common.LDelete(wW2);
			Common.LDelete(wW1);
			return;
			}

		// one dimensional arithmetic

		/// add argument to the entry on top of stack
		public static void RAddN(MultiJ x, int zI)
			{
			// Adds x to the entry at zI by passing that entry as the left operand and zI as the
			// target.
			AddN(Common.nList[zI], x, zI);
			}

		/// subtract argument from the entry on top of stack
		public static void RSubN(MultiJ x, int zI)
			{
			// Computes the entry at zI minus x, in that order.
			SubN(Common.nList[zI], x, zI);
			}

		/// element by element inverse operation
		public static void InvN(MultiJ x, MultiJ y, int zI)
			{
			// Element-wise InvSI over three shapes. Results are written directly into zI's
			// elements, and muErr is not consulted between elements.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICommon.InvSI(x, y, Common.nList[zI]);
				return;
				}
			if(x.Rs == 0)
				{
				// The scalar is taken into cJS before zI may be reshaped, so its value survives
				// even when zI is the entry that held it.
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				// zI is reshaped only when its size differs from the matrix operand; a target of
				// the right size is overwritten element by element.
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						XICommon.InvSI(cJS, y.E[lIr, lIc], Common.nList[zI].E[lIr, lIc]);
				return;
				}
		 	if(y.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(y, cJS);
				if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
					MatrixN(x.Rs, x.Cs, zI);
				for(int lIr=0; lIr<x.Rs; lIr++)
					for(int lIc=0; lIc<x.Cs; lIc++)
						XICommon.InvSI(x.E[lIr, lIc], cJS, Common.nList[zI].E[lIr, lIc]);
				return;
				}
			if(x.Rs != y.Rs || x.Cs != y.Cs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
				MatrixN(x.Rs, x.Cs, zI);
			for(int lIr=0; lIr<x.Rs; lIr++)
				for(int lIc=0; lIc<x.Cs; lIc++)
					XICommon.InvSI(x.E[lIr, lIc], y.E[lIr, lIc], Common.nList[zI].E[lIr, lIc]);
			return;
			}

		/// element by element addition
		public static void AddN(MultiJ x, MultiJ y, int zI)
			{
			// Scalar plus scalar goes to XICommon.AddSIN; otherwise the scalar is broadcast, so 5
			// plus [1, 2] gives [6, 7].
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICommon.AddSIN(x, y, zI);
				return;
				}
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						Calc.SetToNM(cJS + y.E[lIr, lIc], Common.nList[zI].E[lIr, lIc]);
				return;
				}
			if(y.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(y, cJS);
				if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
					MatrixN(x.Rs, x.Cs, zI);
				for(int lIr=0; lIr<x.Rs; lIr++)
					for(int lIc=0; lIc<x.Cs; lIc++)
						Calc.SetToNM(x.E[lIr, lIc] + cJS, Common.nList[zI].E[lIr, lIc]);
				return;
				}
			if(x.Rs != y.Rs || x.Cs != y.Cs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
				MatrixN(x.Rs, x.Cs, zI);
			for(int lIr=0; lIr<x.Rs; lIr++)
				for(int lIc=0; lIc<x.Cs; lIc++)
					Calc.SetToNM(x.E[lIr, lIc] + y.E[lIr, lIc], Common.nList[zI].E[lIr, lIc]);

			return;
			}

		/// element by element subtraction
		public static void SubN(MultiJ x, MultiJ y, int zI)
			{
			// Operand order is kept: scalar 5 minus [1, 2] gives [4, 3], while [1, 2] minus 5
			// gives [-4, -3].
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICommon.SubSIN(x, y, zI);
				return;
				}
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						Calc.SetToNM(cJS - y.E[lIr, lIc], Common.nList[zI].E[lIr, lIc]);
				return;
				}
			if(y.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(y, cJS);
				if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
					MatrixN(x.Rs, x.Cs, zI);
				for(int lIr=0; lIr<x.Rs; lIr++)
					for(int lIc=0; lIc<x.Cs; lIc++)
						Calc.SetToNM(x.E[lIr, lIc] - cJS, Common.nList[zI].E[lIr, lIc]);
				return;
				}
			if(x.Rs != y.Rs || x.Cs != y.Cs)
				{
				MultiJD.ErrIncompatible();
				return;
				}
			if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
				MatrixN(x.Rs, x.Cs, zI);
			for(int lIr=0; lIr<x.Rs; lIr++)
				for(int lIc=0; lIc<x.Cs; lIc++)
					Calc.SetToNM(x.E[lIr, lIc] - y.E[lIr, lIc], Common.nList[zI].E[lIr, lIc]);
			return;
			}

		/// add an integer to the entry on top of stack
		public static void RAdd1N(int d1, int zI)
			{
			// Wraps d1 in a temporary MultiJ so RAddN can take it, and DoneJ releases it
			// afterwards.
			MultiJ jD1 = new MultiJ(2);
			MultiJD.SetTo1J(d1, jD1);
			RAddN(jD1, zI);
			MultiJD.DoneJ(ref jD1);
			}

		/// increment all entries of a matrix
		public static void Add1N(MultiJ x, int d1, int zI)

			{	// Return matrix with by element addition
			// Stores x at zI first, so the addition then acts on the entry at zI.
			Calc.SetToN(x, zI);
			RAdd1N(d1, zI);
			return;
			}

		/// Write a matrix as a script file to outF
		public static void FormatN(StreamWriter outF, string name, MultiJ z)
			{
			// Scalars are written by XICalLst.FormatN instead.
			if(z.Rs == 0)
				{
				XICalLst.FormatN(outF, name, z);
				return;
				}
			// Three MultiID globals are overridden for the whole write: writeBool is turned off,
			// the output base is forced to 10 and nLc is replaced. All three are restored at the
			// end.
			bool oldWB = MultiID.writeBool;      // save old global values, do not use writeBool
			MultiID.writeBool = false;
			int baseI = MultiID.baseO;
			MultiID.baseO = 10;
			string nLc = MultiID.nLc;
			MultiID.nLc = "-" + MultiID.nL;   // minus sign
			// The output forms a script. For a 2x2 matrix named A it writes A = Mat(2, 2);
			// followed by one A = Set(A, r, c, value); line per element, with one-based r and c.
			MultiID.WriteLn(null, outF, "@Echo Off");
			MultiID.WriteLn(null, outF, "Rem  Code file for matrix " + name);
			int rs = z.Rs;
			int cs = z.Cs;
			MultiID.WriteLn(null, outF);
			MultiID.WriteLn(null, outF, name + " = Mat(" + rs + ", " + cs + ");");
			for(int ir=0; ir<rs; ir++)
				for(int ic=0; ic<cs; ic++)
					{
					// nci is reset for each element and passed by reference through the three
					// writes that build one Set line.
					int nci = 0;
					MultiID.WriteLn(null, outF);
					// Indices are written with uFirst added, matching the one-based numbering
					// users type.
					MultiID.WriteT(null, outF, name + " = Set(" + name + ", " + (ir + uFirst) + ", " + (ic + uFirst) + ", ", ref nci);
					MultiID.WriteSI(null, outF, z.E[ir, ic], ref nci);
					MultiID.WriteTLn(null, outF, ");", ref nci);
					}
			MultiID.writeBool = oldWB;                        // restore global values
			MultiID.baseO = baseI;
			MultiID.nLc = nLc;
			}

		/// uses top two entries on stack to replace repunits in top with unit lengths of numbers in second from top
		public static void RepUnitTN(MultiJ x, MultiJ y, int zI)
			{
			// Both scalars go straight to XICalLst.RepUnitTSIN. Two matrices must share their
			// shape, and a scalar pairs with every element of the matrix.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.RepUnitTSIN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			// Each element result lands in the temporary wI and is then written into zI's element;
			// the temporary is deleted on every exit.
			int wI;
			Common.InitNAdd(1, "RepUnitTN-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICalLst.RepUnitTSIN(cJS, y.E[lIr, lIc], wI);
						// Stops at the first element error, leaving the earlier elements already
						// written.
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICalLst.RepUnitTSIN(x.E[lIr, lIc], cJS, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
							}
					}
			else
				{
				if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
					MatrixN(x.Rs, x.Cs, zI);
				for(int ir=0; ir<x.Rs; ir++)
					for(int ic=0; ic<x.Cs; ic++)
						{
						XICalLst.RepUnitTSIN(x.E[ir, ic], y.E[ir, ic], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
						}
				}
			Common.LDelete(wI);
			}

		/// Comparison Operation between operands decoded from op and op2
		public static void CompN(MultiJ x, MultiJ y, string op, string op2,
				int zI)
			{
			// op and op2 are passed unchanged to XICalLst.CompSIN for every element pair, with the
			// same shape rules as RepUnitTN.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.CompSIN(x, y, op, op2, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "CompN-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICalLst.CompSIN(cJS, y.E[lIr, lIc], op, op2, wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICalLst.CompSIN(x.E[lIr, lIc], cJS, op, op2, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
							}
					}
				else
					{
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							XICalLst.CompSIN(x.E[ir, ic], y.E[ir, ic], op, op2, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
							}
					}
			Common.LDelete(wI);
		}

		/// Logicial and  of arguments
		public static void AndN(MultiJ x, MultiJ y, int zI)
			{
			// Element-wise logical and through XICalLst.AndSIN, with a scalar paired against every
			// element and two matrices required to match.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.AndSIN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "AndN-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICalLst.AndSIN(cJS, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICalLst.AndSIN(x.E[lIr, lIc], cJS, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
							}
					}
				else
					{
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							XICalLst.AndSIN(x.E[ir, ic], y.E[ir, ic], wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
							}
					}
			Common.LDelete(wI);
			return;
			}

		/// Logicial or of arguments
		public static void OrN(MultiJ x, MultiJ y, int zI)
			{
			// Element-wise logical or through XICalLst.OrSIN, following the same shape rules and
			// per-element error stop as AndN.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.OrSIN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "OrN-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICalLst.OrSIN(cJS, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICalLst.OrSIN(x.E[lIr, lIc], cJS, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
							}
					}
				else
					{
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							XICalLst.OrSIN(x.E[ir, ic], y.E[ir, ic], wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
							}
					}
			Common.LDelete(wI);
			return;
			}

		/// Multiply the entry on top of stack by an integer d1
		public static void RMul1N(int d1, int zI)
			{
			// d1 is wrapped in a temporary MultiJ and applied through RMulN, which goes through
			// MulN's scalar branch.
			MultiJ jD1 = new MultiJ(2);
			MultiJD.SetTo1J(d1, jD1);
			RMulN(jD1, zI);
			MultiJD.DoneJ(ref jD1);
			}

		/// Return matrix with every element multiplied by d1
		public static void Mul1N(MultiSI x, int d1, int zI)
			{
			// Stores x at zI first, then multiplies that entry by d1.
			Calc.SetToN(x, zI);
			RMul1N(d1, zI);
			return;
			}

		/// matrix multiplication
		public static void MulN(MultiJ x, MultiJ y, int zI)
			{
			// Two scalars give their plain product. When both are matrices the inner dimensions
			// must agree, so 2x3 times 3x4 gives 2x4.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.MulSIN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0 && x.Cs != y.Rs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			// With one scalar operand the result takes the size of the matrix operand, and
			// MultiJD.MulM does the arithmetic.
			if(x.Rs == 0)
				{
				MultiJ z = new MultiJ(0, y.Rs, y.Cs);
				MultiJD.MulM(x, y, z);
				Calc.SetToN(z, zI);
				return;
				}
			if(y.Rs == 0)
				{
				MultiJ z = new MultiJ(0, x.Rs, x.Cs);
				MultiJD.MulM(x, y, z);
				Calc.SetToN(z, zI);
				return;
				}
			// The result has x.Rs rows and y.Cs columns.
			MultiJ w = new MultiJ(0, x.Rs, y.Cs);
			MultiJD.MulM(x, y, w);
			Calc.SetToN(w, zI);
			}

		/// element by element multiplication
		public static void MulEN(MultiJ x, MultiJ y, int zI)
			{
			// Element-wise product: two matrices must match in shape, while a scalar pairs with
			// every element.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.MulSIN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "MulEN-tI", out wI);
			if(x.Rs == 0)
				{
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICalLst.MulSIN(x, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
				}
			}
			else
			if(y.Rs == 0)
				{
				if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
					MatrixN(x.Rs, x.Cs, zI);
				for(int ir=0; ir<x.Rs; ir++)
					for(int ic=0; ic<x.Cs; ic++)
						{
						XICalLst.MulSIN(x.E[ir, ic], y, wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
					}
				}
			else
				{
				if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
					MatrixN(x.Rs, x.Cs, zI);
				for(int ir=0; ir<x.Rs; ir++)
					for(int ic=0; ic<x.Cs; ic++)
						{
						XICalLst.MulSIN(x.E[ir, ic], y.E[ir, ic], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
						}
				}
			Common.LDelete(wI);
			return;
			}

		/// Multiply the entry on top of stack by the argument
		public static void RMulN(MultiJ x, int zI)
			{
			// The entry at zI is the left factor, so for matrices the product is entry times x,
			// not x times entry.
			MulN(Common.nList[zI], x, zI);
			}

		/// element by element power
		public static void PowN(MultiJ x, MultiJ y, int zI)
			{
			// Element-wise power through XICalLst.PowSIN with scalar broadcasting; a scalar base
			// with a matrix of exponents gives one power per exponent.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.PowSIN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
					if(x.Rs != y.Rs || x.Cs != y.Cs)
						{
						MultiJD.ErrIncompatible();
						return;
						}
			int wI;
			Common.InitNAdd(1, "PowN-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICalLst.PowSIN(cJS, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
						{
						XICalLst.PowSIN(x.E[lIr, lIc], cJS, wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
					}
				else
					{
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							XICalLst.PowSIN(x.E[ir, ic], y.E[ir, ic], wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
							}
						}
			Common.LDelete(wI);
			return;
			}

		/// element by element mod power
		public static void PowMN(MultiJ x, MultiJ y, int zI)
			{	// it stops computing if the modulus is not provided (var fMB is 0)!
			// Nothing happens when Common.FMBIok refuses (the FMB entry is zI itself). Beyond that
			// gate the method matches PowN, using XICalLst.PowMSIN.
			if(!Common.FMBIok(zI, out int fMBI))
				return;
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.PowMSIN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
					if(x.Rs != y.Rs || x.Cs != y.Cs)
						{
						MultiJD.ErrIncompatible();
						return;
						}
			int wI;
			Common.InitNAdd(1, "PowMN-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICalLst.PowMSIN(cJS, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
						{
						XICalLst.PowMSIN(x.E[lIr, lIc], cJS, wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
						}
				else
					{
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							XICalLst.PowMSIN(x.E[ir, ic], y.E[ir, ic], wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
					Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
					}
				}
			Common.LDelete(wI);
			return;
			}

		/// element by element division
		public static void DivN(MultiJ u, MultiJ d, int zI)
			{
			// The quotient takes the shape of u, or of d when u is a scalar. MultiJD.DivM fills
			// it, and the result replaces zI.
			MultiJ q;
			if(u.Rs == 0)
				q = new MultiJ(Calc.fMC, d.Rs, d.Cs);
			else
				q = new MultiJ(Calc.fMC, u.Rs, u.Cs);
			MultiJD.DivM(u, d, q);
			Calc.SetToN(q, zI);
			return;
			}

		/// element by element division with Remainder and Quotient
		public static void DivRemN(MultiJ x, MultiJ y, int zI)
			{	// Return element by element division
			// Quotients go to zI and remainders to the stack entry named Re, which LFindAdd
			// locates or creates.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.DivRemSIN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			Common.LFindAdd("Re", out int wI);
			// Refuses when Re is the target or the top of the stack, since the quotient and
			// remainder would then overwrite each other.
			if(wI == zI || wI == Common.iTop)
					{
					MultiID.MuWriteErr("Cannot set same location to both quotient and remainder, continuing...");
					return;
					}
			if(x.Rs == 0)
				{
				// Both results are built in fresh matrices and stored only once every element has
				// succeeded; a failing element instead sets both zI and Re to zero.
				MultiJ q = new MultiJ(Calc.fMC, y.Rs, y.Cs);
				MultiJ r = new MultiJ(Calc.fMC, y.Rs, y.Cs);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
							{
							// DivQRSI takes the remainder target before the quotient target.
							MultiID.DivQRSI(x, y.E[lIr, lIc], r.E[lIr, lIc],
								q.E[lIr, lIc]);
							if(MultiID.muErr)
								{
								Calc.SetToN(MultiJD.mZero, wI);
								Calc.SetToN(MultiJD.mZero, zI);
								return;
								}
							}
	 			Calc.SetToN(q, zI);
				Calc.SetToN(r, wI);
				return;
				}
		 	if(y.Rs == 0)
				{
				MultiJ q = new MultiJ(Calc.fMC, x.Rs, x.Cs);
				MultiJ r = new MultiJ(Calc.fMC, x.Rs, x.Cs);
				for(int lIr=0; lIr<x.Rs; lIr++)
					for(int lIc=0; lIc<x.Cs; lIc++)
							{
							MultiID.DivQRSI(x.E[lIr, lIc], y, r.E[lIr, lIc],
								q.E[lIr, lIc]);
							if(MultiID.muErr)
								{
								Calc.SetToN(MultiJD.mZero, wI);
								Calc.SetToN(MultiJD.mZero, zI);
								return;
								}
							}
	 			Calc.SetToN(q, zI);
				Calc.SetToN(r, wI);
				return;
				}
			// t1 collects the quotients and t2 the remainders.
			MultiJ t1 = new MultiJ(Calc.fMC, x.Rs, x.Cs);
			MultiJ t2 = new MultiJ(Calc.fMC, x.Rs, x.Cs);
			for(int lIr=0; lIr<x.Rs; lIr++)
				for(int lIc=0; lIc<x.Cs; lIc++)
						{
						MultiID.DivQRSI(x.E[lIr, lIc], y.E[lIr, lIc],
							t2.E[lIr, lIc], t1.E[lIr, lIc]);
						if(MultiID.muErr)
							{
							Calc.SetToN(MultiJD.mZero, wI);
							Calc.SetToN(MultiJD.mZero, zI);
							return;
							}
						}
			Calc.SetToN(t1, zI);
			Calc.SetToN(t2, wI);
			return;
			}

		/// Return matrix with primorials
		public static void Primorial(int zI)
			{
			// Scalars go to XICommon.Primorial. A matrix is processed in place, with each element
			// staged through a scalar temporary.
			if(Common.nList[zI].Rs == 0)
				{
				XICommon.Primorial(zI);
				return;
				}
			int wI;
			Common.InitNAdd(1, "Primorial-tI", out wI);
			for(int lIr=0; lIr<Common.nList[zI].Rs; lIr++)
				for(int lIc=0; lIc<Common.nList[zI].Cs; lIc++)
					{
					Calc.SetToNM(Common.nList[zI].E[lIr, lIc], Common.nList[wI]);
					XICommon.Primorial(wI);
					Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
					}
			Common.LDelete(wI);
			}

		/// Return matrix with sparse factorials of the entries
		public static void FacSN(MultiJ x, int zI, bool MFlag, int fMBI)
			{
			// Each element goes through XICalLst.FacSSIN with the same MFlag and modulus index,
			// and zI takes x's shape.
			if(x.Rs == 0)
				{
				XICalLst.FacSSIN(x, zI, MFlag, fMBI);
				return;
				}
			int wI;
			Common.InitNAdd(1, "FacSN-tI", out wI);
			if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
				MatrixN(x.Rs, x.Cs, zI);
			for(int ir=0; ir<x.Rs; ir++)
				for(int ic=0; ic<x.Cs; ic++)
					{
					XICalLst.FacSSIN(x.E[ir, ic], wI, MFlag, fMBI);
					if(MultiID.muErr)
						{
						Common.LDelete(wI);
						return;
						}
					Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
					}
			Common.LDelete(wI);
			return;
			}

		/// element by element factorized factorials of products
		public static void Fac2N(MultiJ x, MultiJ y, int zI, bool MFlag)
			{
			// Element-wise XICalLst.Fac2SIN with MFlag passed through, using the usual scalar
			// broadcasting and shape check.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.Fac2SIN(x, y, zI, MFlag);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "Fac2N-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICalLst.Fac2SIN(cJS, y.E[lIr, lIc], wI, MFlag);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICalLst.Fac2SIN(x.E[lIr, lIc], cJS, wI, MFlag);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
							}
					}
				else
					{
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							XICalLst.Fac2SIN(x.E[ir, ic], y.E[ir, ic], wI, MFlag);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
							}
					}
			Common.LDelete(wI);
			return;
			}

		/// Return matrix with factorized factorials
		public static void FacN(MultiJ x, int zI, bool MFlag, int fMBI)
			{
			// Each element goes through XICalLst.FacSIN with the same MFlag and modulus index,
			// stopping at the first element error.
			if(x.Rs == 0)
				{
				XICalLst.FacSIN(x, zI, MFlag, fMBI);
				return;
				}
			int wI;
			Common.InitNAdd(1, "FacN-tI", out wI);
			if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
				MatrixN(x.Rs, x.Cs, zI);
			for(int ir=0; ir<x.Rs; ir++)
				for(int ic=0; ic<x.Cs; ic++)
					{
					XICalLst.FacSIN(x.E[ir, ic], wI, MFlag, fMBI);
					if(MultiID.muErr)
						{
						Common.LDelete(wI);
						return;
						}
					Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
					}
			Common.LDelete(wI);
			return;
			}

		/// Return matrix with Fibonachi numbers

		public static void FibN(MultiJ x, int zI)
			{
			// Calc.FibN handles one scalar, and a matrix gets one call per element.
			if(x.Rs == 0)
				{
				Calc.FibN(x, zI);
				return;
				}
			int wI;
			Common.InitNAdd(1, "FibN-tI", out wI);
			if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
				MatrixN(x.Rs, x.Cs, zI);
			for(int ir=0; ir<x.Rs; ir++)
				for(int ic=0; ic<x.Cs; ic++)
					{
					Calc.FibN(x.E[ir, ic], wI);
					if(MultiID.muErr)
						{
						Common.LDelete(wI);
						return;
						}
					Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
					}
			Common.LDelete(wI);
			return;
			}

		/// Element by element Gamma function applied to integers (one less than factorial)
		public static void GamN(MultiJ x, int zI)
			{
			// Calc.GamN handles one scalar, and a matrix gets one call per element with results
			// gathered at zI.
			if(x.Rs == 0)
				{
				Calc.GamN(x, zI);
				return;
				}
			int wI;
			Common.InitNAdd(1, "GamN-tI", out wI);
			if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
				MatrixN(x.Rs, x.Cs, zI);
			for(int ir=0; ir<x.Rs; ir++)
				for(int ic=0; ic<x.Cs; ic++)
					{
					Calc.GamN(x.E[ir, ic], wI);
					if(MultiID.muErr)
						{
						Common.LDelete(wI);
						return;
						}
					Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
					}
			Common.LDelete(wI);
			}

		/// Factorials of the entry on top of stack
		public static void RFacN(int zI)
			{
			// MFlag false selects the non-modular form, and fMBI is passed as 1.
			bool MFlag = false;
			int fMBI = 1;
			FacN(Common.nList[zI], zI, MFlag, fMBI);
			return;
			}

		/// Sparse factorials of the entry on top of stack
		public static void RFacSN(int zI)
			{
			bool MFlag = false;
			int fMBI = 1;
			FacSN(Common.nList[zI], zI, MFlag, fMBI);
			return;
			}

		/// Modular factorials of the entry on top of stack
		public static void RFacMBN(int zI)
			{
			// The modular form runs only when FMBIok accepts, that is when the FMB entry is not zI.
			bool MFlag = true;
			if(Common.FMBIok(zI, out int fMBI))
				FacN(Common.nList[zI], zI, MFlag, fMBI);
			return;
			}

		/// Modular sparse factorials of the entry on top of stack
		public static void RFacMBSN(int zI)
			{
			bool MFlag = true;
			if(Common.FMBIok(zI, out int fMBI))
				FacSN(Common.nList[zI], zI, MFlag, fMBI);
			return;
			}

		/// Top2 = int(top^(1/2)) ; remainder = top - Top2^2
		public static void SqRootN(MultiJ x, int zI)
			{
			// Roots go to zI and remainders to the Re entry, so for an element 10 the root is 3
			// and the remainder 1.
			if(x.Rs == 0)
				{
				XICommon.SqRtRemN(x, zI);
				return;
				}
			Common.LFindAdd("Re", out int wI);
			// Refuses when Re is the target or the top of the stack, as DivRemN does.
			if(wI == zI || wI == Common.iTop)
					{
					MultiID.MuWriteErr("Cannot set same location to both cube root and remainder, continuing...");
					return;
					}
			if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
				MatrixN(x.Rs, x.Cs, zI);
			// Re is always reshaped to x's size, while zI is reshaped only when its size differs.
			MatrixN(x.Rs, x.Cs, wI);
			for(int lIr=0; lIr<x.Rs; lIr++)
				for(int lIc=0; lIc<x.Cs; lIc++)
					{
					// Both targets of each element are resized with ReSizeN before SqRtRemSI
					// writes into them.
					XICommon.ReSizeN(4, x.E[lIr, lIc],
						Common.nList[wI].E[lIr, lIc]);
					XICommon.ReSizeN(4, x.E[lIr, lIc],
						Common.nList[zI].E[lIr, lIc]);
					MultiID.SqRtRemSI(x.E[lIr, lIc], Common.nList[wI].E[lIr,
						lIc], Common.nList[zI].E[lIr, lIc]);
					// An element error returns at once and skips the NormM calls below.
					if(MultiID.muErr)
						return;
					}
			// NormM runs over both results once all elements are done.
			MultiJD.NormM(Common.nList[wI]);
			MultiJD.NormM(Common.nList[zI]);
			}

		/// Element by element solve with matrix or scalar arguments
		public static void SolveN(MultiJ x, MultiJ y, MultiJ n, int zI)
			{
			// key records as bits which operands are matrices: x adds 4, y adds 2 and n adds 1. So
			// scalar x, matrix y and scalar n give key 2, and three matrices give 7.
			int key = 0;
			if(x.Rs != 0)
				key += 4;
			if(y.Rs != 0)
				key += 2;
			if(n.Rs != 0)
				key += 1;
			// key 0 means all three are scalars.
			if(key == 0)
				XICommon.SolveN(x, y, n, zI);
			else
				if(key == 1)
					{
					int wI;
					Common.InitNAdd(1, "SolveN-tI", out wI);
					MultiSI cJSX = new MultiSI();
					Calc.SetToNM(x, cJSX);
					MultiSI cJSY = new MultiSI();
					Calc.SetToNM(y, cJSY);
					// The result takes the shape of the matrix operand, and the scalar operands
					// are held in MultiSI values and reused for every element.
					if(Common.nList[zI].Rs != n.Rs || Common.nList[zI].Cs != n.Cs)
						MatrixN(n.Rs, n.Cs, zI);
					for(int lIr=0; lIr<n.Rs; lIr++)
						for(int lIc=0; lIc<n.Cs; lIc++)
							{
							XICommon.SolveN(cJSX, cJSY, n.E[lIr, lIc], wI);
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr,
								lIc]);
							}
					Common.LDelete(wI);
					return;
					}
				else
				if(key == 2)
					{
					int wI;
					Common.InitNAdd(1, "SolveN-tI", out wI);
					MultiSI cJSX = new MultiSI();
					Calc.SetToNM(x, cJSX);
					MultiSI cJSN = new MultiSI();
					Calc.SetToNM(n, cJSN);
					if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
						MatrixN(y.Rs, y.Cs, zI);
					for(int lIr=0; lIr<y.Rs; lIr++)
						for(int lIc=0; lIc<y.Cs; lIc++)
							{
							XICommon.SolveN(cJSX, y.E[lIr, lIc], cJSN, wI);
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr,
								lIc]);
							}
					Common.LDelete(wI);
					return;
					}
				else
				if(key == 3)
					{
					// Where two operands are matrices they must have the same shape.
					if(y.Rs != n.Rs || y.Cs != n.Cs)
						{
						MultiJD.ErrIncompatible();
						return;
						}
					int wI;
					Common.InitNAdd(1, "SolveN-tI", out wI);
					MultiSI cJSX = new MultiSI();
					Calc.SetToNM(x, cJSX);
					if(Common.nList[zI].Rs != n.Rs || Common.nList[zI].Cs != n.Cs)
						MatrixN(n.Rs, n.Cs, zI);
					for(int lIr=0; lIr<n.Rs; lIr++)
						for(int lIc=0; lIc<n.Cs; lIc++)
							{
							XICommon.SolveN(cJSX, y.E[lIr, lIc], n.E[lIr, lIc],
								wI);
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr,
								lIc]);
							}
					Common.LDelete(wI);
					return;
					}
				else
				if(key == 4)
					{
					int wI;
					Common.InitNAdd(1, "SolveN-tI", out wI);
					MultiSI cJSY = new MultiSI();
					Calc.SetToNM(y, cJSY);
					MultiSI cJSN = new MultiSI();
					Calc.SetToNM(n, cJSN);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICommon.SolveN(x.E[lIr, lIc], cJSY, cJSN, wI);
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr,
								lIc]);
							}
					Common.LDelete(wI);
					return;
					}
				else
				if(key == 5)
					{
					if(x.Rs != n.Rs || x.Cs != n.Cs)
						{
						MultiJD.ErrIncompatible();
						return;
						}
					int wI;
					Common.InitNAdd(1, "SolveN-tI", out wI);
					MultiSI cJSY = new MultiSI();
					Calc.SetToNM(y, cJSY);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICommon.SolveN(x.E[lIr, lIc], cJSY, n.E[lIr, lIc],
								wI);
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr,
								lIc]);
							}
					Common.LDelete(wI);
					return;
					}
				else
				if(key == 6)
					{
					if(x.Rs != y.Rs || x.Cs != y.Cs)
						{
						MultiJD.ErrIncompatible();
						return;
						}
					int wI;
					Common.InitNAdd(1, "SolveN-tI", out wI);
					MultiSI cJSN = new MultiSI();
					Calc.SetToNM(n, cJSN);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICommon.SolveN(x.E[lIr, lIc], y.E[lIr, lIc], cJSN,
								wI);
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr,
								lIc]);
							}
					Common.LDelete(wI);
					return;
					}
				else
				if(key == 7)
					{
					if(x.Rs != y.Rs || x.Rs != n.Rs || y.Rs != n.Rs || x.Cs !=
							y.Cs || x.Cs != n.Cs || y.Cs != n.Cs)
						{
						MultiJD.ErrIncompatible();
						return;
						}
					int wI;
					Common.InitNAdd(1, "SolveN-tI", out wI);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs !=
						x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICommon.SolveN(x.E[lIr, lIc], y.E[lIr, lIc], n.E[lIr,
								lIc], wI);
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr,
								lIc]);
							}
					Common.LDelete(wI);
				}
			return;
			}

		/// general multiple decimal integer read for language
		public static int Get1InJ(int low, int high, MultiJ z)
			{
			// Reduces z to an int clamped into [low, high]. A matrix yields low, a value with N
			// above 1 is taken as 100000000 with z's sign, and anything else is read with Get1SI.
			// With low 1 and high 5, 7 gives 5 and -2 gives 1.
			if(z.Rs != 0)
				return(low);
			int iI;
			if(z.N > 1)
				{
				iI = 100000000;
				if(z.S)
					iI = -iI;
				}
			else
				MultiID.Get1SI(out iI, z);
			if(iI < low)
				return(low);
			if(iI > high)
				return(high);
			return(iI);
			}

		// sorting

		/// Sort columns of matrix
		public static void SortC(MultiJ x)
			{
			// Sorts each column over all rows: the row count, wrapped in a MultiJ, is passed as
			// the right bound and mOne as the left.
			MultiJ rightJ = new MultiJ(2);
			MultiJD.SetTo1J(x.Rs, rightJ);
			SortCS(x, MultiJD.mOne, rightJ);
			}

		/// Sort columns of matrix between left and right
		public static void SortCS(MultiJ x, MultiJ leftJ, MultiJ rightJ)
			// left right can be in reverse order
			{
			// swapped is reset here and read after the sorts, so the message reports only this
			// call.
			XJCalLst.swapped = false;
			if(x.Rs == 0)
				return;
			// Both bounds are clamped to 1..Rs, then made zero-based.
			int left = Get1InJ(1, x.Rs, leftJ);
			left -= uFirst;					// because of one origin count
			int right = Get1InJ(1, x.Rs, rightJ);
			// A matrix given as the right bound means the last row.
			if(rightJ.Rs != 0)
				right = x.Rs;
			right -= uFirst;
			// Reversed bounds are exchanged, so 5..2 sorts the same range as 2..5.
			if(left > right)		// bounds given in reverse order
				{
				int iI = left;
				left = right;
				right = iI;
				}
			// Every column is sorted independently over the same row range.
			for(int jj=0; jj<x.Cs; jj++)
				QuickSortC(x, left, right, jj);
			if(XJCalLst.swapped && !Common.quiet)
				MultiID.WriteLn("SortC: Some elements were swapped");
			if(!XJCalLst.swapped && !Common.quiet)
				MultiID.WriteLn("SortC: No elements were swapped");
			}

		/// Sort rows of matrix
		public static void SortR(MultiJ x)
			{
			// Sorts each row over all columns, passing the column count as the right bound.
			MultiJ rightJ = new MultiJ(2);
			MultiJD.SetTo1J(x.Cs, rightJ);
			SortRS(x, MultiJD.mOne, rightJ);
			}

		/// Sort rows of matrix between left and right
		public static void SortRS(MultiJ x, MultiJ leftJ, MultiJ rightJ)
			{
			XJCalLst.swapped = false;
			if(x.Rs == 0)
				return;
			// Bounds here are column numbers clamped to 1..Cs, and every row is sorted over that
			// column range.
			int left = Get1InJ(1, x.Cs, leftJ);
			left -= uFirst;					// because of one origin count
			int right = Get1InJ(1, x.Cs, rightJ);
			if(rightJ.Rs != 0)
				right = x.Cs;
			right -= uFirst;
			if(left > right)		// bounds given in reverse order
				{
				int iI = left;
				left = right;
				right = iI;
				}
			for(int jj=0; jj<x.Rs; jj++)
				QuickSortR(x, left, right, jj);
			if(XJCalLst.swapped && !Common.quiet)
				MultiID.WriteLn("SortR: Some elements were swapped");
			if(!XJCalLst.swapped && !Common.quiet)
				MultiID.WriteLn("SortR: No elements were swapped");
			}

		/// Return matrix residue of argument matrix with modulus
		public static void ModFMBN(MultiJ x, int zI)
			{
			// Reduces the entry at zI by the modulus entry fMBI. This is skipped when FMBIok
			// fails, or when the modulus is a scalar for which ZTestN holds.
			if(Common.FMBIok(zI, out int fMBI))
			if(!Common.ZTestN(fMBI) || Common.nList[fMBI].Rs != 0)
				RModN(Common.nList[fMBI], zI);
			return;
			}

		/// Return matrix absolute value
		public static void AbsN(MultiJ x, int zI)
			{
			// The value is stored at zI first, and sign flags are then cleared on the entry at zI.
			Calc.SetToN(x, zI);
			if(x.Rs == 0)
				{
				Common.nList[zI].S = false;
				return;
				}
			for(int lIr=0; lIr<x.Rs; lIr++)
				for(int lIc=0; lIc<x.Cs; lIc++)
					Common.nList[zI].E[lIr, lIc].S = false;
			}

		/// Cube root in a matrix, Re set to remainders
		public static void CubeRtN(int xI, int zI)
			{
			// Roots go to zI and remainders, collected in a fresh matrix q, go to the Re entry.
			// CubeRtSIR takes the element, its root target and its remainder target.
			if(Common.nList[xI].Rs == 0)
				{
				XICommon.CubeRtRemN(xI, zI);
				return;
				}
			Common.LFindAdd("Re", out int wI);
			if(wI == zI || wI == Common.iTop)
					{
					MultiID.MuWriteErr("Cannot set same location to both cube root and remainder, continuing...");
					return;
					}
			int rs = Common.nList[xI].Rs;
			int cs = Common.nList[xI].Cs;
			if(Common.nList[zI].Rs != rs || Common.nList[zI].Cs != cs)
				MatrixN(rs, cs, zI);
			MultiJ q = new MultiJ(1, rs, cs);
			for(int lIr=0; lIr<rs; lIr++)
				for(int lIc=0; lIc<cs; lIc++)
					XICommon.CubeRtSIR(Common.nList[xI].E[lIr, lIc],
						Common.nList[zI].E[lIr, lIc], q.E[lIr, lIc]);
			Calc.SetToN(q, wI);
			return;
			}

		/// Return matrix with the digital root of each entry in base 10
		public static void DigDN(MultiJ x, int zI)
			{
			// Calls DigN with ten as the second operand.
			DigN(x, MultiJD.mTen, zI);
			return;
			}

		/// Return matrix with the digital root of x in base y, element by element
		public static void DigN(MultiJ x, MultiJ y, int zI)
			{
			// Element-wise XICommon.DigN with scalar broadcasting, a shape check for two matrices
			// and a per-element error stop.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICommon.DigN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "DigN-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICommon.DigN(cJS, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICommon.DigN(x.E[lIr, lIc], cJS, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
							}
					}
				else
					{
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							XICommon.DigN(x.E[ir, ic], y.E[ir, ic], wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
							}
					}
			Common.LDelete(wI);
			}

		/// sum of digits of entries in matrix
		public static void SumDN(MultiJ x, MultiJ y, int zI)
			{
			// Element-wise XICommon.SumDN with the same shape rules and scratch handling as DigN.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICommon.SumDN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "SumDN-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICommon.SumDN(cJS, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICommon.SumDN(x.E[lIr, lIc], cJS, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
							}
					}
				else
					{
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							XICommon.SumDN(x.E[ir, ic], y.E[ir, ic], wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
							}
					}
			Common.LDelete(wI);
			}

		/// Element by element results in matrix on top of stack, remainders in Re matrix
		public static void MagN(MultiJ x, MultiJ y, int zI)
			{
			// Results go to zI and remainders to the Re entry, which is resized to match. For each
			// element, Calc.MagNRem writes the pair into the temporaries wI and wE.
			if(x.Rs == 0 && y.Rs == 0)
				{
				Calc.MagN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "MagN-tI", out wI);
			int wE;
			Common.InitNAdd(1, "MagN-rTI", out wE);
			if(x.Rs == 0)
				{
				Common.LFindAdd("Re", out int wF);
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				if(Common.nList[wF].Rs != y.Rs || Common.nList[wF].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, wF);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						Calc.MagNRem(cJS, y.E[lIr, lIc], wI, wE);
						if(MultiID.muErr)
							{
							Common.LDelete(wE);
							Common.LDelete(wI);
							return;
							}
						// The quotient element goes to zI and its remainder to the matching
						// element of Re.
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						Calc.SetToNM(Common.nList[wE], Common.nList[wF].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					Common.LFindAdd("Re", out int wF);
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					if(Common.nList[wF].Rs != x.Rs || Common.nList[wF].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, wF);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							Calc.MagNRem(x.E[lIr, lIc], cJS, wI, wE);
							if(MultiID.muErr)
								{
								Common.LDelete(wE);
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
							Calc.SetToNM(Common.nList[wE], Common.nList[wF].E[lIr, lIc]);
							}
					}
				else
					{
					Common.LFindAdd("Re", out int wF);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					if(Common.nList[wF].Rs != x.Rs || Common.nList[wF].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, wF);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
						{
						Calc.MagNRem(x.E[ir, ic], y.E[ir, ic], wI, wE);
						if(MultiID.muErr)
							{
							Common.LDelete(wE);
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
						Calc.SetToNM(Common.nList[wE], Common.nList[wF].E[ir, ic]);
						}
					}
			Common.LDelete(wE);
			Common.LDelete(wI);
			}

		/// Element by element maximum
		public static void MaxN(MultiJ x, MultiJ y, int zI)
			{
			// Element-wise larger value via Calc.MaxSIN with scalar broadcasting, so max of 3 and
			// [1, 5] is [3, 5].
			if(x.Rs == 0 && y.Rs == 0)
				{
				Calc.MaxSIN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "MaxN-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						Calc.MaxSIN(cJS, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							Calc.MaxSIN(x.E[lIr, lIc], cJS, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
							}
					}
				else
					{
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							Calc.MaxSIN(x.E[ir, ic], y.E[ir, ic], wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
							}
					}
			Common.LDelete(wI);
			}

		/// Element by element minimum
		public static void MinN(MultiJ x, MultiJ y, int zI)
			{
			// Element-wise smaller value via Calc.MinSIN, so min of 3 and [1, 5] is [1, 3].
			if(x.Rs == 0 && y.Rs == 0)
				{
				Calc.MinSIN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "MinN-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						Calc.MinSIN(cJS, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							Calc.MinSIN(x.E[lIr, lIc], cJS, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
							}
					}
				else
					{
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							Calc.MinSIN(x.E[ir, ic], y.E[ir, ic], wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
							}
					}
			Common.LDelete(wI);
			}

		/// Residue of matrix with modulus
		public static void ModN(MultiJ x, MultiJ y, int zI)
			{
			// Element-wise residue by XICalLst.ModSIN. Operand order is kept, so a scalar x is
			// reduced by each modulus in y.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.ModSIN(x, y, zI);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "ModN-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(Common.nList[zI].Rs != y.Rs || Common.nList[zI].Cs != y.Cs)
					MatrixN(y.Rs, y.Cs, zI);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICalLst.ModSIN(cJS, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICalLst.ModSIN(x.E[lIr, lIc], cJS, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[lIr, lIc]);
							}
					}
				else
					{
					if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
						MatrixN(x.Rs, x.Cs, zI);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							XICalLst.ModSIN(x.E[ir, ic], y.E[ir, ic], wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
							}
					}
			Common.LDelete(wI);
			return;
			}

		/// Residue of the entry on top of stack with modulus
		public static void RModN(MultiJ x, int zI)
			{
			// The entry at zI is reduced by x and replaced.
			ModN(Common.nList[zI], x, zI);
			return;
			}

		/// greatest common divisor algorithm
		public static void GCD(MultiJ x, MultiJ y, MultiJ z)
			{
			// Writes into the MultiJ z rather than a stack entry. Matrix reshapes z when needed,
			// and a scalar on either side is paired with every element.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.GCD(x, y, z);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "GCD-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(z.Rs != y.Rs || z.Cs != y.Cs)
					Matrix(y.Rs, y.Cs, z);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICalLst.GCDSIN(cJS, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], z.E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(z.Rs != x.Rs || z.Cs != x.Cs)
						Matrix(x.Rs, x.Cs, z);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICalLst.GCDSIN(x.E[lIr, lIc], cJS, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], z.E[lIr, lIc]);
							}
					}
				else
					{
					if(z.Rs != x.Rs || z.Cs != x.Cs)
						Matrix(x.Rs, x.Cs, z);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							XICalLst.GCDSIN(x.E[ir, ic], y.E[ir, ic], wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], z.E[ir, ic]);
							}
					}
			Common.LDelete(wI);
			return;
			}

		/// GCD of two numbers directly to location on stack
		public static void GCDN(MultiJ x, MultiJ y, int zI)
			{
			// GCD fills a fresh MultiJ, which is then stored at zI.
			MultiJ z = new MultiJ();
			GCD(x, y, z);
			Calc.SetToN(z, zI);
			}

		/// extended greatest common divisor
		public static void GCDeN(int xI, int yI, int zI)
			{
			// Extended GCD: gcd values go to zI and the two coefficient sets to the entries named
			// X1 and Y1.
			int rsX = Common.nList[xI].Rs;
			int csX = Common.nList[xI].Cs;
			int rsY = Common.nList[yI].Rs;
			int csY = Common.nList[yI].Cs;
			if(rsX == 0 && rsY == 0)
				{
				XICommon.GCDeN(xI, yI, zI);
				return;
				}
			if(rsX != 0 && rsY != 0)
				if(rsX != rsY || csX != csY)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			Common.LFindAdd("X1", out int wX1);
			Common.LFindAdd("Y1", out int wY1);
			// Refuses when zI is X1 or Y1, since one result would then overwrite another.
			if(wX1 == zI || wY1 == zI)
				{
				MultiID.MuWriteErr("Cannot set same location to GCD and extended GCD, continuing...");
				return;
				}
			if(rsX == 0)
				{
				// lZ collects the gcd values, and the scalar operand
				// Common.nList[xI] is used whole against every element of y.
				MultiJ lZ = new MultiJ(Calc.fMC, rsY, csY);
				MultiJ lS = new MultiJ(Calc.fMC, rsY, csY);
				MultiJ lT = new MultiJ(Calc.fMC, rsY, csY);
				for(int lIr=0; lIr<rsY; lIr++)
					for(int lIc=0; lIc<csY; lIc++)
						Calc.GCDeSIr(Common.nList[xI], Common.nList[yI].E[lIr,
							lIc], lS.E[lIr, lIc], lT.E[lIr, lIc], lZ.E[lIr, lIc]);
	 			Calc.SetToN(lZ, zI);
				Calc.SetToN(lS, wX1);
				Calc.SetToN(lT, wY1);
				return;
				}
		 	if(rsY == 0)
				{
				MultiJ lZ = new MultiJ(Calc.fMC, rsX, csX);
				MultiJ lS = new MultiJ(Calc.fMC, rsX, csX);
				MultiJ lT = new MultiJ(Calc.fMC, rsX, csX);
				for(int lIr=0; lIr<rsX; lIr++)
					for(int lIc=0; lIc<csX; lIc++)
						Calc.GCDeSIr(Common.nList[xI].E[lIr, lIc], Common.nList[yI],
							lS.E[lIr, lIc], lT.E[lIr, lIc], lZ.E[lIr, lIc]);
	 			Calc.SetToN(lZ, zI);
				Calc.SetToN(lS, wX1);
				Calc.SetToN(lT, wY1);
				return;
				}
			MultiJ lG = new MultiJ(Calc.fMC, rsX, csX);
			MultiJ lU = new MultiJ(Calc.fMC, rsX, csX);
			MultiJ lV = new MultiJ(Calc.fMC, rsX, csX);
			for(int lIr=0; lIr<rsX; lIr++)
				for(int ic=0; ic<csX; ic++)
					Calc.GCDeSIr(Common.nList[xI].E[lIr, ic], Common.nList[yI].E[lIr,
						ic], lU.E[lIr, ic], lV.E[lIr, ic], lG.E[lIr, ic]);
	 		Calc.SetToN(lG, zI);
			Calc.SetToN(lU, wX1);
			Calc.SetToN(lV, wY1);
			}

		/// least common multiple algorithm
		public static void LCM(MultiJ x, MultiJ y, MultiJ z)
			{
			// Same structure as GCD, with XICalLst.LCMSIN per element and results written into z.
			if(x.Rs == 0 && y.Rs == 0)
				{
				XICalLst.LCM(x, y, z);
				return;
				}
			if(x.Rs != 0 && y.Rs != 0)
				if(x.Rs != y.Rs || x.Cs != y.Cs)
					{
					MultiJD.ErrIncompatible();
					return;
					}
			int wI;
			Common.InitNAdd(1, "LCM-tI", out wI);
			if(x.Rs == 0)
				{
				MultiSI cJS = new MultiSI();
				Calc.SetToNM(x, cJS);
				if(z.Rs != y.Rs || z.Cs != y.Cs)
					Matrix(y.Rs, y.Cs, z);
				for(int lIr=0; lIr<y.Rs; lIr++)
					for(int lIc=0; lIc<y.Cs; lIc++)
						{
						XICalLst.LCMSIN(cJS, y.E[lIr, lIc], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], z.E[lIr, lIc]);
						}
				}
			else
				if(y.Rs == 0)
					{
					MultiSI cJS = new MultiSI();
					Calc.SetToNM(y, cJS);
					if(z.Rs != x.Rs || z.Cs != x.Cs)
						Matrix(x.Rs, x.Cs, z);
					for(int lIr=0; lIr<x.Rs; lIr++)
						for(int lIc=0; lIc<x.Cs; lIc++)
							{
							XICalLst.LCMSIN(x.E[lIr, lIc], cJS, wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], z.E[lIr, lIc]);
							}
					}
				else
					{
					if(z.Rs != x.Rs || z.Cs != x.Cs)
						Matrix(x.Rs, x.Cs, z);
					for(int ir=0; ir<x.Rs; ir++)
						for(int ic=0; ic<x.Cs; ic++)
							{
							XICalLst.LCMSIN(x.E[ir, ic], y.E[ir, ic], wI);
							if(MultiID.muErr)
								{
								Common.LDelete(wI);
								return;
								}
							Calc.SetToNM(Common.nList[wI], z.E[ir, ic]);
							}
					}
			Common.LDelete(wI);
			return;
			}

		/// LCM of two numbers directly to location on stack
		public static void LCMN(MultiJ x, MultiJ y, int zI)
			{
			MultiJ z = new MultiJ();
			LCM(x, y, z);
			Calc.SetToN(z, zI);
			}

		/// change sign of matrix on top of stack
		public static void ChSMN(int zI)
			{
			// Changes the sign of the entry at zI in place through MultiJD.ChSM.
			MultiJD.ChSM(Common.nList[zI]);
			}

		/// Create matrix with numbers of rows and columns
		public static void Matrix(int rs, int cs, MultiJ z)
			{
			// MultiJD.Matrix creates an rs by cs matrix, which then replaces the contents of z.
			MultiJ rC;
			MultiJD.Matrix(0, rs, cs, out rC);
			Calc.SetToNM(rC, z);
			return;
			}

		/// Create matrix with numbers of rows and columns from scalars on stack
		public static void MatrixN(MultiJ rsF, MultiJ csF, int zI)
			{
			// Both sizes must be scalars; they are converted to int and handed to the integer
			// overload.
			if(rsF.Rs != 0 || csF.Rs != 0)
				{
				MultiJD.ErrNotScalar();
				return;
				}
			MultiJD.Get1J(out int rs, rsF);
			MultiJD.Get1J(out int cs, csF);
			MatrixN(rs, cs, zI);
			return;
			}

		/// Create matrix with numbers of rows and columns directly to location on stack
		public static void MatrixN(int rs, int cs, int zI)
			{
			// Used throughout this class to shape a stack entry before its elements are filled.
			MultiJ rC;
			MultiJD.Matrix(0, rs, cs, out rC);
			Calc.SetToN(rC, zI);
			return;
			}

		/// Set all matrix entries to a single scalar entry
		public static void SetAll(MultiJ m, MultiJ x, int zI)
			{
			// Writes x into every element of m itself, then stores m at zI.
			if(x.Rs != 0)
				{
				MultiJD.ErrNotScalar();
				return;
				}
			if(m.Rs == 0)
				{
				MultiJD.ErrElementOfScalar();
				return;
				}
			for(int ir=0; ir<m.Rs; ir++)
				for(int ic=0; ic<m.Cs; ic++)
					Calc.SetToNM(x, m.E[ir, ic]);
			Calc.SetToN(m, zI);
			return;
			}

		/// Set one matrix entry to a single scalar entry from the stack
		public static void SetElement(MultiJ m, MultiJ rF, MultiJ cF, MultiJ x,
			int zI)
			{
			// Row, column and value must all be scalars and m a matrix. m is stored at zI first
			// and the element is changed there, so row 2, column 3 sets E[1, 2]. An out-of-range
			// index still leaves m at zI before ErrOutside is reported.
			if(rF.Rs != 0 || cF.Rs != 0 || x.Rs != 0)
				{
				MultiJD.ErrNotScalar();
				return;
				}
			if(m.Rs == 0)
				{
				MultiJD.ErrElementOfScalar();
				return;
				}
			MultiJD.Get1J(out int ri, rF);
			MultiJD.Get1J(out int ci, cF);
			ri -= uFirst;
			ci -= uFirst;
			Calc.SetToN(m, zI);
			if(ri >= 0 && ci >= 0 && ri < Common.nList[zI].Rs && ci <
				Common.nList[zI].Cs)
				{
				Calc.SetToNM(x, Common.nList[zI].E[ri, ci]);
				return;
				}
			MultiJD.ErrOutside();
			return;
			}

		/// Get one matrix entry as a single scalar entry from the stack
		public static void GetElement(MultiJ x, MultiJ rF, MultiJ cF, int zI)
			{
			// Both indices must be scalars; they are converted to int and handed to the integer
			// overload.
			if(rF.Rs != 0 || cF.Rs != 0)
				{
				MultiJD.ErrNotScalar();
				return;
				}
			MultiJD.Get1J(out int ri, rF);
			MultiJD.Get1J(out int ci, cF);
			GetElement(x, ri, ci, zI);
			}

		/// Get one matrix entry as a single scalar entry from the stack
		public static void GetElement(MultiJ x, int ri, int ci, int zI)
			{
			if(x.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return;
				}
			// Indices are one-based, so for a 2x2 matrix (2, 1) reads E[1, 0] and (3, 1) is
			// outside.
			int lIr = ri - uFirst;
			int lIc = ci - uFirst;
			if(lIr >= 0 && lIc >= 0 && lIr < x.Rs && lIc < x.Cs)
				{
				// The element is set into a fresh MultiJ, which is then stored at zI.
				MultiJ z = new MultiJ();
				Calc.SetToNM(x.E[lIr, lIc], z);
				Calc.SetToN(z, zI);
				return;
				}
			MultiJD.ErrOutside();
			return;
			}

		/// Transpose of a matrix
		public static MultiJ Transpose(MultiJ x)
			{
			// A scalar reports an error and returns MultiJD.mZero itself rather than a new value.
			if(x.Rs == 0)
				{
				MultiJD.ErrNotMatrix();
				return(MultiJD.mZero);
				}
			// Element [ir, ic] moves to [ic, ir], so a 2x3 matrix yields 3x2 and x[0,2] becomes
			// z[2,0].
			MultiJ z = new MultiJ(0, x.Cs, x.Rs);
			for(int ir=0; ir<x.Rs; ir++)
				for(int ic=0; ic<x.Cs; ic++)
					Calc.SetToNM(x.E[ir, ic], z.E[ic, ir]);
			return(z);
			}

		/// Transpose of a matrix, directly to location on stack
		public static void TransposeN(int zI)
			{
			// The transpose of the entry at zI replaces that entry.
			Calc.SetToN(Transpose(Common.nList[zI]), zI);
			return;
			}

		/// Initialization of permutations
		public static void InitPerm(int n)
			{
			// Resets the shared permutation state for n positions: every position free, depth -1
			// and no leaves counted.
			vPerm = new int[n];
			nowPerm = -1;
			for(int ii=0; ii<n; ii++)
				vPerm[ii] = 0;
			countPerm = 0;
			}

		/// generates Permutations
		public static void VisitPerm(int k, MultiJ x, MultiSI z)
			{
			// Each call takes position k at the next depth, recurses into every free position, and
			// undoes both changes on return, so vPerm is all zeros again once the root call ends.
			int ii;
			int itot = vPerm.Length;
			nowPerm++;
			// The depth is stored as the position's value. The root call stores 0 at position 0,
			// which still reads as free, so position 0 is chosen again at depth 1 and real values
			// run from 1 to n.
			vPerm[k] = nowPerm;
			// All n positions now hold 1..n, so vPerm is a complete permutation and its term is
			// added.
			if(nowPerm == itot)
				{
				countPerm++;
				DeterminantMul(x, z);
				}
			else
				for(ii=0; ii<itot; ii++)
					if(vPerm[ii] == 0)
						VisitPerm(ii, x, z);
			nowPerm--;
			vPerm[k] = 0;
			}

		/// Determinant multiplication
		public static void DeterminantMul(MultiJ x, MultiSI z)
			{
			MultiSI c = new MultiSI();
			// The sign is the permutation's parity: minus for an odd count of pairs out of order.
			// For n = 2 the leaves are [1, 2] then [2, 1], giving x00*x11 - x01*x10.
			int nInv = 0;
			for(int i1=0; i1<vPerm.Length; i1++)
				for(int i2=i1+1; i2<vPerm.Length; i2++)
					if(vPerm[i1] > vPerm[i2])
						nInv++;
			c &= MultiID.sOne;
			if((nInv & 1) == 1)
				c.S = true;
			int itot = vPerm.Length;
			// In debug mode the leaf number, the permutation and its sign are printed before the
			// product is formed.
			if(MultiID.debug)
				{
				MultiID.Write(countPerm.ToString() + ") Permitation = ");
				int ii;
				for(ii=0; ii<itot; ii++)
					MultiID.Write(vPerm[ii].ToString() + ' ');
				MultiID.Write("Sign = ");
				int labS = 0;
				MultiID.WriteSILn(c, ref labS);
				}
			// Multiplies in x[i, vPerm[i] - 1], where the minus one turns the one-based values
			// into column indices, then adds the term to z.
			for(int ii=0; ii<itot; ii++)
				c *= x.E[ii, vPerm[ii] - 1];
			MultiID.SetToSI(z + c, z);
		}

		/// Determinant of a matrix
		public static void Determinant(MultiJ x, MultiSI z)
			{
			// z is cleared first and then accumulates one term for each of the n! permutations, so
			// the work grows factorially with the size.
			MultiID.ClearSI(z);
			InitPerm(x.Rs);
			VisitPerm(0, x, z);
			}

		/// Determinant of a matrix directly to location on stack
		public static void DeterminantN(MultiJ x, int zI)
			{
			int rs = x.Rs;
			int cs = x.Cs;
			// Only non-empty square matrices are accepted; scalars and rectangles report
			// ErrNotSquare.
			if(rs == 0 || rs != cs)
				{
				MultiJD.ErrNotSquare();
				return;
				}
			MultiSI lZ = new MultiSI();
			Determinant(x, lZ);
			Calc.SetToN(lZ, zI);
			return;
			}

		/// Boolean not on matrix
		public static void NotN(MultiJ x, int zI)
			{
			// Scalars go to XICalLst.NotSIN. A matrix is negated element by element through a
			// scalar temporary, stopping at the first error.
			if(x.Rs == 0)
				XICalLst.NotSIN(x, zI);
			else
				{
				int wI;
				Common.InitNAdd(1, "NotN-tI", out wI);
				if(Common.nList[zI].Rs != x.Rs || Common.nList[zI].Cs != x.Cs)
					MatrixN(x.Rs, x.Cs, zI);
				for(int ir=0; ir<x.Rs; ir++)
					for(int ic=0; ic<x.Cs; ic++)
						{
						XICalLst.NotSIN(x.E[ir, ic], wI);
						if(MultiID.muErr)
							{
							Common.LDelete(wI);
							return;
							}
						Calc.SetToNM(Common.nList[wI], Common.nList[zI].E[ir, ic]);
						}
				Common.LDelete(wI);
				}
			return;
			}

		/// Boolean not on matrix
		public static void RNotN(int zI)
			{
			// Applies NotN to the entry at zI and stores the result back there.
			NotN(Common.nList[zI], zI);
			}
		}
	}

using System;
using System.Windows.Forms;
using System.IO;
namespace MyNamespace
{
/*
** The second set of multi precision declarations 
** for matrix operations
**
*/
public partial class MultiJD
{
public static MultiJ mZero;
public static MultiJ mOne;
public static MultiJ mTwo;
public static MultiJ mTen;
public static MultiJ vZero;	// first element only
public MultiJD()
  {
  mZero = new MultiJ(1);
  mOne = new MultiJ(1);
  SetTo1J(1,mOne);
  mTwo = new MultiJ(1);
  SetTo1J(2,mTwo);
  mTen = new MultiJ(1);
  SetTo1J(10,mTen);
  vZero = new MultiJ(1,1,1);
  }
/***
** Operations
*/
public static bool EqualM(MultiJ x,MultiJ y)
  {
  // Two scalars (Rs of zero) are compared by their scalar part only; the element grid is not
  // looked at.
  if((x.Rs == 0) && (y.Rs == 0))return (MultiID.CompSI(y,x) == 0);
  if((x.Rs != y.Rs) || (x.Cs != y.Cs))
                   {
                      // A size mismatch reports the error and then reports the matrices as
                      // unequal, so callers see false rather than an exception.
                      ErrIncompatible();return false;               // Fall out and hope for best
                   }
  bool wb;
  for(int r = 0;r < x.Rs;r++)
     {
     for(int c =0;c < x.Cs;c++)
        {wb =(MultiID.CompSI(x.E[r,c],y.E[r,c]) == 0);
         if(!wb) return false;
        }
     }
 return true;
 }
/***
** Initialise operations
*/
public static void Matrix(int  nMaxI,  int  rs,  int  cs,out MultiJ z)
  {
  z = new MultiJ( nMaxI, rs, cs);
  }
public static void DoneJ(/* can't actually do this, just zero it */ref MultiJ z)
  {
  z = new MultiJ();   /* new creates a new structure so free store */
  }
public static void ReSizeM(int m, ref MultiJ z)
  {
  z = new MultiJ(m,z.Rs,z.Cs);  /* reclearing is safest */
  }
public static void ClearM(ref MultiJ z)
  {
  z = new MultiJ(z.M,z.Rs,z.Cs); /* reclearing is safest */
  }
/* Turn over sign of matrix */
public static void ChSM(MultiJ z)
{
// The scalar part is negated as well as every element, so a matrix that is really a scalar changes
// sign too.
MultiID.ChSSI(z);
for(int r = 0;r < z.Rs;r++)
  for(int c = 0;c < z.Cs;c++)
       {MultiID.ChSSI(z.E[r,c]);
       }
} // end of ChS
/*
** Full Set To - no special cases, matrices can be 0 x 0 or 0 x t, t x 0
*/
public static void SetToM(MultiJ x,MultiJ z)
{
int rs = x.Rs;int cs = x.Cs;
if((rs != z.Rs) || (cs != z.Cs))
                   {
                      ErrIncompatible();return;              // Fall out and hope for best
                   }
// The scalar part held by the matrix object itself is copied before the elements, so a 0 x 0
// matrix still carries its scalar value.
MultiID.SetToSI(x,z);
for(int r = 0;r < rs;r++)
   for(int c = 0;c < cs;c++)
       {
       MultiID.SetToSI(x.E[r,c],z.E[r,c]);
       }
} // end of SetTo
/*  Set z to the scalar x */
public static void SetToSIM(MultiSI x,MultiJ z)
{
// Any element grid is dropped first so that z becomes a true scalar (Rs of zero); without this the
// scalar routines below would leave stale elements behind.
if(z.Rs > 0) {z.E = new MultiSI[0,0];
              z.Rs = z.Cs = 0;}
MultiID.SetToSI(x,z);
} // end of SetToSIM
public static void SetToMS(MultiJ x,MultiJ z)
{
int rs = x.Rs;int cs = x.Cs;
if((rs != z.Rs) || (cs != z.Cs))
                   {
                      ErrIncompatible();return;              // Fall out and hope for best
                   }
MultiID.SetToSIS(x,z);
for(int r = 0;r < rs;r++)
   for(int c = 0;c < cs;c++)
       {
       MultiID.SetToSIS(x.E[r,c],z.E[r,c]);
       }
} // end of SetTo
/***
** Normalisation - remove leading zeros *
*/
public static void NormM(MultiJ z)
{
Calc.NormNM(z);
for(int r = 0;r < z.Rs;r++)
   {
   for(int c = 0;c < z.Cs;c++)
       {
       Calc.NormNM(z.E[r,c]);
       }
   }
} // end of Norm
/***
** RunningAdd - z:= z + x   Can be used for Add =>x+y to ease the matrixing only one dimension
*/
public static void RAddM(MultiJ x,MultiJ z)
{
AddM(z,x,z);
} // end of RunningAdd
/*
**  running subtract - z:= z - x
*/
public static void RSubM(MultiJ x, MultiJ z)
  {
  // When x and z are the same object, negating x would also negate z and the sum would come out as
  // zero anyway; multiplying by 0 gives that zero directly without touching the sign.
  if(ReferenceEquals(x,z))
     {
     RMul1M(0,z);
     return;
     }
  // x is negated in place, added, then negated back, so x is left unchanged only if RAddM does not
  // fail part way; x must not be shared with another live value during the call.
  ChSM(x);
  RAddM(x,z);
  ChSM(x);
  } // end of RunningSubtract
/*
**  subtract - z:= x - y
*/
public static void SubM(MultiJ x,MultiJ y,MultiJ z)
{
// x - x is zero whatever the values, so z is zeroed by scaling instead of being computed; z keeps
// its own shape rather than taking the shape of x.
if(ReferenceEquals(x,y))
     {
     RMul1M(0,z);
     return;
     }
if(ReferenceEquals(x,z))
    {
    RSubM(y,z);
    return;
    }
// With y the same object as z, z := x - z is done as z := z - x followed by a sign change, so y is
// never negated while it is also the target.
if(ReferenceEquals(y,z))
    {
    RSubM(x,z);
    ChSM(z);
    return;
    }
// y is flipped and flipped back around the add; on the aliasing paths above this would also change
// x or z.
ChSM(y);
AddM(x,y,z);
ChSM(y);
} // end of Subtract
/*
* a little tool
*/
public static bool aDigit(string st,string maxD)
{
// Only the first character of st and of maxD is used; st must not be empty. For a maxD of "F", the
// characters 0-9 and A-F pass and the punctuation between '9' and 'A' is turned away.
char read = char.ToUpper(st[0]);
if(read < '0' || read > maxD[0])return false;
if(read > '9' && read < 'A')return false;
return true;
}
// Set z to the scalar d1, clearing any elements first
public static void SetTo1J(int d1,MultiJ z)
{
if(z.Rs > 0) {z.E = new MultiSI[0,0];
              z.Rs = z.Cs = 0;}
MultiID.SetTo1SI(d1,z);
} // end of SetTo1J
public static void SetToExM(long ext,MultiJ z)
{
if(z.Rs > 0) {z.E = new MultiSI[0,0];
              z.Rs = z.Cs = 0;}
MultiID.SetToExSI(ext,z);
} // end of SetToExM
public static void SetToDbM(double db,MultiJ z)
{
if(z.Rs > 0) {z.E = new MultiSI[0,0];
              z.Rs = z.Cs = 0;}
MultiID.SetToDbSI(db,z);
} // end of SetToDbM
public static void SetToDeM(decimal de,MultiJ z)
{
if(z.Rs > 0) {z.E = new MultiSI[0,0];
              z.Rs = z.Cs = 0;}
MultiID.SetToDeSI(de,z);
} // end of SetToDeM
public static void Get1J(out int d1,MultiJ z)
  {
  d1 = 0;
  // Conversion to an ordinary number is allowed only for scalars; d1 has already been set to 0, so
  // a matrix gives 0 along with the error.
  if(z.Rs != 0)                        // test it has become a scalar
      {
      ErrIncompatible();return;        // Fall out and hope for best
      }
  MultiID.Get1SI(out d1,z);
  } // end of Get1J
public static void GetDeM(out decimal ext,MultiJ z)
{
ext = new decimal(0);
if(z.Rs != 0)                        // test it has become a scalar
    {
    ErrIncompatible();return;        // Fall out and hope for best
    }
MultiID.GetDeSI(out ext,z);
} // end of GetDeM
public static void GetDbM(out double db,MultiJ z)
  {
  db = 0.0;
  if(z.Rs != 0)                        // test it has become a scalar
      {
      ErrIncompatible();return;        // Fall out and hope for best
      }
  MultiID.GetDbSI(out db,z);
  } // end of GetDbM
public static void GetDbA(out double db,MultiJ z)
  {
  db = 0.0;
  if(z.Rs != 0)                        // test it has become a scalar
      {
      ErrIncompatible();return;        // Fall out and hope for best
      }
  MultiID.GetDbSI(out db,z);
  } // end of GetDbA
public static void GetDbInJ(out double db, double low,double high,MultiJ z)
  {
  db = 0.0;
  if(z.Rs != 0)                        // test it has become a scalar
      {
      ErrIncompatible();return;        // Fall out and hope for best
      }
  MultiID.GetDbInSI(out db,low,high,z);
  } // end of GetDbInJ
public static void RAdd1M(int d1,MultiJ z)
  {
  if(z.Rs != 0)                        // test it has become a scalar
      {
      ErrIncompatible();return;        // Fall out and hope for best
      }
  MultiID.RAdd1SI(d1,z);
  } // end of RunningAddOne
public static void RSub1M(int d1,MultiJ z)
  {
  if(z.Rs != 0)                        // test it has become a scalar
      {
      ErrIncompatible();return;        // Fall out and hope for best
      }
  MultiID.RAdd1SI(-d1,z);
  } // end of RunningSubOne
public static void Add1M(MultiJ x,int d1,MultiJ z)
  {
  if((z.Rs != 0) || (x.Rs != 0))                        // test they are scalars
      {
      ErrIncompatible();return;        // Fall out and hope for best
      }
  MultiID.Add1SI(x,d1,z);
  } // end of AddOne
public static void WriteJ(MultiJ z,ref int tot)
  {
  WriteJ(MultiID.outS,null,z,ref tot,0);
  }
public static void WriteJ(RichTextBox outB,StreamWriter outF,MultiJ x,ref int tot,int width)
  {
  WriteJ(outB,outF,x,ref tot,width,false);
  }
public static void WriteJ(RichTextBox outB,StreamWriter outF,MultiJ x,ref int tot,int width,bool WriteBase)
  {
/*  Actually in Floating Base wriiting this gets in continual trouble
** Having to write out all leading zeros, trailing zeros are already there
** By the way, the write marks the output that has been written.
** so you can see where exactly it goes wrong
*/
  if(x.Rs == 0)
     {
     MultiID.WriteSI(outB,outF,x,ref tot,width,true);
     return;
     }
  // The global write flag is saved, cleared while braces and separators are written, and restored
  // at the end, so an aborted write still leaves it as it was.
  bool saveWriteBool = MultiID.writeBool;
  MultiID.writeBool = false;
  MultiID.WriteT(outB,outF,"{",ref tot,width);
  int Rs = x.Rs;
  int Cs = x.Cs;
  for(int r = 0;r < Rs;r++)
     {
     for(int c = 0;c < Cs;c++)
        {
        MultiID.MuInterrupt();
        // A user abort stops the inner loop here and the outer loop below, and leaves the closing
        // brace unwritten.
        if(MultiID.muAbort)break;
        MultiID.WriteSI(outB,outF,x.E[r,c],ref tot,width,true);
        if(MultiID.diagOn && Calc.listOn) MultiID.WriteT(" N="+x.E[r,c].N+" M="+x.E[r,c].M+" U=" + x.E[r,c].V.GetUpperBound(0),ref tot);
          // The last element closes the brace; every other row ends with ";+" and a "+" line, and
          // each element inside a row is followed by ",+".
          if((r == Rs-1)&&(c == Cs-1))MultiID.WriteT(outB,outF,"}",ref tot,width);       // bottom line - close braces
        else if(c == Cs-1)  // end of line, so all lines use new lines
            {
            MultiID.WriteTLn(outB,outF,";+",ref tot,width);
            MultiID.WriteTLn(outB,outF,"+",ref tot,width);
            }
        else MultiID.WriteTLn(outB,outF,",+",ref tot,width);
        }
    if(MultiID.muAbort)break;
    }
  MultiID.writeBool = saveWriteBool;
  } // end of Write
/***
** numeric operations
* Run matrix by factor
*/
public static void RMul1M(int d1, MultiJ z)
  {
  // A scalar has no elements, so only its own value is scaled.
  if(z.Rs == 0)
     {
     MultiID.RMul1SI(d1,z);
     return;
     }
  for(int r = 0;r < z.Rs;r++)
  for(int c = 0;c < z.Cs;c++)
     {
     MultiID.RMul1SI(d1,z.E[r,c]);
     }
  } // end of RunningMultiply
public static void Mul1M(MultiJ x,int d1,MultiJ z)
  {
  SetToM(x,z);
  RMul1M(d1,z);
  } // end of Mul1M
// run Diagonal
public static void DiagonalM(MultiJ x,MultiJ z)
  {
  z &= Diagonal(x);
  } // end of DiagonalM
// Running multiply = z:= x * z
public static void RMulM(MultiJ x,MultiJ z)
  {
  MulM(z,x,z);
  } // end of RunningMultiply
public static void RSqM(MultiJ z)
  {
  MulM(z,z,z);
  } // end of RunningMultiply
/*
** matrix divide
*/
public static void RDivMF(MultiSI x,MultiJ z)
  {
  DivMF(z,x,z);
  } // end of RDivMF
public static void RDiv1M(int d1,MultiJ z)
  {
  // The int divisor is wrapped in a two-place scalar so that the shared scalar-divide path can be
  // reused.
  MultiSI d = new MultiSI(2);
  MultiID.SetTo1SI(d1, d);
  RDivMF(d,z);
  } // end of RDiv1M
public static void Div1M(MultiJ u,int d1,MultiJ z)
  {
  SetToM(u,z);
  RDiv1M(d1,z);
  } // end of Div1M
// Divide element by element, either side may be a scalar
public static void DivM(MultiJ u,MultiJ d,MultiJ z)
  {
  if((u.Rs == 0) && (d.Rs == 0))
     {
     MultiID.DivSI(u,d,z);
     return;
     }
  // A scalar numerator is spread over every element of d, giving a result the shape of d; for
  // example 6 divided by {2,3} gives {3,2}.
  if(u.Rs == 0)
     {
     // The result is built in a fresh matrix and copied into z at the end, so z may be the same
     // object as u or d without being overwritten part way.
     MultiJ u1 = new MultiJ(Calc.fMC,d.Rs, d.Cs);
     for(int r = 0;r < d.Rs ;r++)
     for(int c = 0;c < d.Cs ;c++)
        {
        MultiID.SetToSI((MultiSI)u / d.E[r,c], u1.E[r,c]);
        }
     Calc.SetToNM(u1,z);
     return;
     }
  if(d.Rs == 0)
     {
     MultiJ d1 = new MultiJ(Calc.fMC,u.Rs, u.Cs);
     for(int r = 0;r < u.Rs ;r++)
     for(int c = 0;c < u.Cs ;c++)
        {
        MultiID.SetToSI(u.E[r,c] / (MultiSI)d, d1.E[r,c]);
        }
     Calc.SetToNM(d1,z);
     return;
     }
  // Only two matrices of exactly the same size are divided element by element; otherwise z is left
  // unchanged.
  if((u.Rs != d.Rs) || (u.Cs != d.Cs))
     {
     ErrIncompatible();return;        // Fall out and hope for best
     }
  MultiJ x = new MultiJ(Calc.fMC,u.Rs, u.Cs);
  for(int r = 0;r < u.Rs ;r++)
     for(int c = 0;c < u.Cs ;c++)
        {
        MultiID.DivSI(u.E[r,c],d.E[r,c], x.E[r,c]);
        }
  Calc.SetToNM(x,z);
  } // end of DivM
public static void DivMF(MultiJ u,MultiSI d,MultiJ z)
  {
  // The cast selects MultiSI division, so only the scalar part of u is divided and &= makes z that
  // scalar, dropping any elements; NormM then drops the leading zeros left by the division.
  z &= (MultiSI)u / d;
  NormM(z);
  } // end of DivMF
public static void RDivM(MultiJ d,MultiJ z)
{
DivM(z,d,z);
} //end of Running Div
public static bool ZTestM(MultiJ z)
  {
  // A scalar is zero-tested by its own value; a matrix counts as zero only when every element is
  // zero, so a 0 x n matrix counts as zero.
  if(z.Rs == 0) return MultiID.ZTestSI(z);
  for(int r= 0;r < z.Rs;r++)
     {
     for(int c = 0;c < z.Cs;c++)
     {
     if(!MultiID.ZTestSI(z.E[r,c]))
       return false;
     }
     }
  return true;
  } // end of Ztest
/* ERRORS */
public static void ErrElementOfScalar()
  {
  MultiID.MuWriteErr("Cannot set an element of a scalar");
  }
public static void ErrNotScalar()
  {
  MultiID.MuWriteErr("Cannot use a matrix as a scalar");
  }
public static void ErrNotMatrix()
  {
  MultiID.MuWriteErr("Cannot use a scalar as a matrix");
  }
public static void ErrOutside()
  {
  MultiID.MuWriteErr("Element outside of matrix");
  }
public static void ErrIncompatible()
  {
  MultiID.MuWriteErr("Matrices are incompatible");
  }
public static void ErrNotSquare()
  {
  MultiID.MuWriteErr("This is not a square matrix");
  }
public static void ErrFMBNotScalar()
  {
  MultiID.MuWriteErr("FMB is not a scalar");
  }
} // end of class MultiJD
}

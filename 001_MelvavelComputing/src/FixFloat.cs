/*
 * Implements fixed-point arithmetic on plain ints. FixFloat stores a number scaled by 1024 (10
 * fractional bits); it converts from int and float, floors and rounds, compares raw values, and
 * widens to long for multiply and divide so the scale can be restored. PointFx pairs two FixFloats
 * as a 2D vector with addition, scaling and a perpendicular. OFixFloat holds a value scaled by
 * 2^30 for text output as a double, and OVectorFx pairs two of them. Sqrt seeds a guess from the
 * highest set bit, then refines it by Newton iteration.
 */
using System;

namespace Melvavel.Computing
{
    public struct PointFx
    {
        public FixFloat X;
        public FixFloat Y;

        /// <summary>
        /// Integer coordinates convert exactly by shifting, e.g. 3 becomes raw 3072.
        /// </summary>
        public PointFx(System.Drawing.Point P)
        {
            X = FixFloat.FromInt(P.X);
            Y = FixFloat.FromInt(P.Y);
        }

        public PointFx(FixFloat _X,FixFloat _Y)
        {
            X = _X;
            Y = _Y;
        }

        public override string ToString()
        {
            return "{" + X.ToString() + "," + Y.ToString() + "}";
        }

        public System.Drawing.Point ToPoint()
        {
            // Each coordinate rounds to nearest with halves going up, via FixFloat.Round.
            return new System.Drawing.Point(X.Round(), Y.Round());
        }

        /// <summary>
        /// Returns (-Y, X), a quarter-turn rotation: (1,0) becomes (0,1) and (0,1) becomes (-1,0).
        /// </summary>
        public PointFx Right
        {
            get
            {
                return new PointFx(-Y, X);
            }
        }

        public static PointFx operator +(PointFx P, PointFx M)
        {
            return new PointFx(P.X+M.X,P.Y+M.Y);
        }

        public static PointFx operator *(PointFx P, FixFloat a)
        {
            return new PointFx(P.X*a,P.Y*a);
        }
    }

    public struct OVectorFx
    {
        public OFixFloat X;
        public OFixFloat Y;

        public override string ToString()
        {
            return "{" + X.ToString() + "," + Y.ToString() + "}";
        }
    }


    public struct FixFloat
    {
        /// <summary>
        /// One unit is K_INT = 1024 raw, so 1.5 is stored as 1536.
        /// </summary>
        public const int SHIFT = 10;
        public const int K_INT = 1 << SHIFT;
        private const int VALUE_1 = K_INT;
        public const int K_ROUND = K_INT / 2;
        private const int K_DIGIT = 1000;
        /// <summary>
        /// Equals -1024, clearing the 10 fractional bits; ANDing floors toward negative infinity,
        /// e.g. -1.5 (raw -1536) becomes -2048, which is -2.0.
        /// </summary>
        private const int MASK_INT = -K_INT;
        /// <summary>
        /// Equals -(2^21): a value with none of these bits set lies in 0..2^21-1 and can be shifted
        /// left by SHIFT without leaving int range.
        /// </summary>
        private const int MASK_FAST_DIV = -2097152;
        private const float K_FLOAT = K_INT;
        private const float K_DIGIT_F = K_DIGIT;
        private const float K_TO_FLOAT = (1.0f / K_INT);

        /// <summary>
        /// Using -int.MaxValue rather than int.MinValue keeps negation representable.
        /// </summary>
        public static readonly FixFloat  NegativeInfinity = new FixFloat(-int.MaxValue);
        /// <summary>
        /// Pi rounds (3216.99 gives 3217) while HalfPi truncates (1608.49 gives 1608).
        /// </summary>
        public static readonly FixFloat Pi = new FixFloat((int)(Math.PI * K_INT + 0.5));
        public static readonly FixFloat HalfPi = new FixFloat((int)((Math.PI/2) * K_INT));
        public int Value;

        public FixFloat(int fx)
        {
            Value = fx;
        }

        public static FixFloat FromInt(int i)
        {
            return new FixFloat(i << SHIFT);
        }

        public static FixFloat FromFloat(float f)
        {
            // Adding 0.5 before flooring rounds to nearest: 0.3 gives 307.2 + 0.5, floored to 307.
            return new FixFloat((int)Math.Floor(f * K_FLOAT + 0.5f));
        }


        /// <summary>
        /// ラジアンを4分の1で返す
        /// </summary>
        public static FixFloat ToQuart(float radian)
        {
            // Divides by pi/2 so a quarter turn is 1.0; pi radians gives 2.0, raw 2048.
            return FromFloat((float)(radian / (System.Math.PI / 2)));
        }

        public float Float
        {
            get { return Value / K_FLOAT; }
        }

        public string ToString(string format)
        {
            return Float.ToString(format);
        }

         
        
        
        public  FixFloat FixFloor()
        {
            return new FixFloat(Value & MASK_INT);
        }

        public int Floor()
        {
            // The arithmetic shift floors toward negative infinity: raw -1536 (-1.5) gives -2.
            return Value >> SHIFT;
        }

        public int Round()
        {
            // Adding half a unit first rounds halves up: 2.5 gives 3, and -2.5 (raw -2048 after
            // the add) gives -2.
            return (Value + K_ROUND) >> SHIFT;
        }

        public FixFloat Abs()
        {
            return new FixFloat(System.Math.Abs(Value));
        }

        
        
        
        
        
        public float ToFloat()
        {
            // Gives the same result as Float; multiplying by 1/1024 is exact because the divisor
            // is a power of two.
            return Value * K_TO_FLOAT;
        }


        

        /// <summary>
        /// ラジアンの4分の1のミリ値で返す
        /// </summary>
        public static FixFloat ToMilliQuart(float radian)
        {
            // Scales by a further 1024, so a quarter turn is 1024.0; ToRadian below undoes both
            // factors.
            return FromFloat((float)(radian * K_FLOAT / (Math.PI / 2)));
        }

        public static float ToRadian(FixFloat milli)
        {
            return (float)((milli.ToFloat() / K_FLOAT) * (Math.PI / 2));
        }

        public static FixFloat operator *(FixFloat a, FixFloat b)
        {
            // The product carries 20 fractional bits in a long before shifting back: 1.5 * 2.0
            // gives 1536 * 2048 >> 10 = 3072, which is 3.0.
            return new FixFloat((int)((long)a.Value * b.Value >> SHIFT));
        }

        public static FixFloat operator *(FixFloat a, int b)
        {
            // An int factor is unscaled, so no shift is needed.
            return new FixFloat(a.Value * b);
        }

        public static FixFloat operator /(FixFloat a, int b)
        {
            return new FixFloat(a.Value / b);
        } 
        
        public static FixFloat operator /(FixFloat a, FixFloat b)
        {
            // The numerator is pre-shifted to keep the scale: 3.0 / 2.0 gives (3072 << 10) / 2048
            // = 1536, which is 1.5. A zero divisor throws DivideByZeroException.
            return new FixFloat((int)(((long)a.Value << SHIFT) / b.Value));
        }

        public static FixFloat operator +(FixFloat a, FixFloat b)
        {
            return new FixFloat(a.Value + b.Value);
        }

        public static FixFloat operator -(FixFloat a, FixFloat b)
        {
            return new FixFloat(a.Value - b.Value);
        }

        public static FixFloat operator -(FixFloat a)
        {
            return new FixFloat(-a.Value);
        }

        public static bool operator >(FixFloat a, FixFloat b)
        {
            return a.Value > b.Value;
        }

        public static bool operator >=(FixFloat a, FixFloat b)
        {
            return a.Value >= b.Value;
        }

        public static bool operator <(FixFloat a, FixFloat b)
        {
            return a.Value < b.Value;
        }

        public static bool operator <=(FixFloat a, FixFloat b)
        {
            return a.Value <= b.Value;
        }
        
        
        public static bool operator != (FixFloat a, FixFloat b)
        {
            return !(a.Value == b.Value);
        }
        
        public static bool operator == (FixFloat a, FixFloat b)
        {
            return a.Value == b.Value;
        }

        
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != typeof(FixFloat))
            {
                return base.Equals(obj);
            }
            else
            {
                return this.Value == (((FixFloat)obj).Value);
            }
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 平方根を返す
        /// </summary>
        public static FixFloat Sqrt(FixFloat a)
        {
            int guess = a.Value;
            // Zero and negative inputs both yield zero.
            if (guess <= 0) return new FixFloat();
            // Binary search over bit positions for the highest set bit of the raw value: s halves 16, 8, 4, 2
            // while lc moves up or down, ending near the top bit index.
            uint s = 16;
            uint lc = s;
            while (s >= 2)
            {
                // Mask of s one-bits starting at bit lc; a hit moves the search upward.
                uint b = ((uint)((1 << (int)s) - 1) << (int)lc);
                s >>= 1;
                if ((guess & b) != 0)
                {
                    lc += s;
                }
                else
                {
                    lc -= s;
                }
            }
            int l = (int)lc + 1;
            // For values of at least 1.0, the seed averages 1.0 with the value shifted right by
            // half its excess bit length, roughly halving the exponent.
            if ((guess & MASK_INT) != 0)
            {
                int d = ((l - SHIFT) >> 1);
                guess = ((VALUE_1 << d) + (guess >> d)) >> 1;
            }
            else
            {
                int d = ((SHIFT - l) >> 1);
                guess = ((VALUE_1 >> d) + (guess << d)) >> 1;
            }

            // The fast path keeps scaled in int; larger values widen to long.
            if ((a.Value & MASK_FAST_DIV) == 0)
            {
                int scaled = a.Value << SHIFT;
                int last;
                do
                {
                    last = guess;
                    // Newton step for sqrt(Value * 1024), which is the raw form of the root: 4.0
                    // (raw 4096) converges to 2048, which is 2.0.
                    guess = (last + scaled / last) >> 1;
                } while (((uint)guess & ~1u) != ((uint)last & ~1u));
            }
            else
            {
                long scaled = (long)a.Value << SHIFT;
                int last;
                do
                {
                    last = guess;
                    guess = (last + (int)(scaled / last)) >> 1;
                } while (((uint)guess & ~1u) != ((uint)last & ~1u));
            }
            return new FixFloat(guess);
        }

        public override string ToString()
        {
            return Float.ToString("0.000");
        }

    }

    public struct OFixFloat
    {
        /// <summary>
        /// With 30 fractional bits, 1.0 is 2^30 and int holds only about -2 up to just under 2.
        /// </summary>
        private const int SHIFT = 30;
        private const int K_INT = 1 << SHIFT;
        private const int MASK_INT = -K_INT;
        private const double K_DOUBLE = K_INT;

        public int Value;

        public OFixFloat(int _value)
        {
            Value = _value;
        }

        public static OFixFloat FromDouble(double f)
        {
            // Rounds to nearest the same way as FixFloat.FromFloat.
            return new OFixFloat((int)Math.Floor(f * K_DOUBLE + 0.5));
        }

        public double Double
        {
            get { return Value / K_DOUBLE; }
        }

        public string ToString(string format)
        {
            return Double.ToString(format);
        }


        public override string ToString()
        {
            // int.MinValue is shown as NaN, not as its numeric value.
            if (Value == int.MinValue)
            {
                return "NaN";
            }
            else
            {
                return ToString("0.000000000");
            }
        }

    }
}

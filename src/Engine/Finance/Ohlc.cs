/*
 * Represents one price bar: a timestamp, open, high, low and close prices, volume, a HasData flag
 * and an OhlcVars holder for indicator values. Constructors take either a DateTime or a long run
 * through ToDateTimeUtc, and double inputs are converted to decimal. Every constructor except the
 * DateTime-only one marks the bar as having data. IsValid checks the fields in a fixed order and
 * can repair a high or low that fails to bracket the close. The string methods print the date
 * day-first, with a no-data form for empty bars.
 */
using System;

namespace Engine.Finance 
    {
    public class Ohlc
        {
        public DateTime Date;
        public decimal O;
        public decimal H;
        public decimal L;
        public decimal C;
        public decimal Volume;

        /// <summary>
        /// False only for bars made with the DateTime-only constructor, or copied from such bars;
        /// every SetFrom sets it to true.
        /// </summary>
        public bool HasData;

        /// <summary>
        /// Each instance gets its own OhlcVars; the copy constructor and CopyFrom do not copy these
        /// values.
        /// </summary>
        public OhlcVars Vars= new OhlcVars();

        /// <summary>
        /// Creates an empty placeholder bar: prices and volume stay at zero until a SetFrom call.
        /// </summary>
        public Ohlc(DateTime dt)
            {
            Date = dt;
            HasData = false;
            }

        public Ohlc(Ohlc d)
            {
            Date = d.Date;
            O = d.O;
            H = d.H;
            L = d.L;
            C = d.C;
            Volume = d.Volume;
            HasData = d.HasData;
            }

        public Ohlc(long ut, decimal o, decimal h, decimal l, decimal c, decimal volume)
            {
            Date = ut.ToDateTimeUtc();
            O = o;
            H = h;
            L = l;
            C = c;
            Volume = volume;
            HasData = true;
            }

        /// <summary>
        /// Casting double to decimal throws OverflowException for NaN, infinity or values outside
        /// the decimal range.
        /// </summary>
        public Ohlc(long ut, double o, double h, double l, double c, double volume)
            {
            Date = ut.ToDateTimeUtc();
            O = (decimal)o;
            H = (decimal)h;
            L = (decimal)l;
            C = (decimal)c;
            Volume = (decimal)volume;
            HasData = true;
            }

        public Ohlc(DateTime dt, decimal o, decimal h, decimal l, decimal c, decimal volume)
            {
            Date = dt;
            O = o;
            H = h;
            L = l;
            C = c;
            Volume = volume;
            HasData = true;
            }

        public Ohlc(DateTime dt, double o, double h, double l, double c, double volume)
            {
            Date = dt;
            O = (decimal)o;
            H = (decimal)h;
            L = (decimal)l;
            C = (decimal)c;
            Volume = (decimal)volume;
            HasData = true;
            }

        public void SetFrom(decimal o, decimal h, decimal l, decimal c, decimal volume)
            {
            O = o;
            H = h;
            L = l;
            C = c;
            Volume = volume;
            HasData = true;
            }

        public void SetFrom(double o, double h, double l, double c, double volume)
            {
            O = (decimal)o;
            H = (decimal)h;
            L = (decimal)l;
            C = (decimal)c;
            Volume = (decimal)volume;
            HasData = true;
            }

        /// <summary>
        /// The four-price overloads leave Volume unchanged.
        /// </summary>
        public void SetFrom(decimal o, decimal h, decimal l, decimal c)
            {
            O = o;
            H = h;
            L = l;
            C = c;
            HasData = true;
            }

        public void SetFrom(double o, double h, double l, double c)
            {
            O = (decimal)o;
            H = (decimal)h;
            L = (decimal)l;
            C = (decimal)c;
            HasData = true;
            }

        /// <summary>
        /// Date is copied only when copyDataAlso is true, so by default the bar keeps its own
        /// timestamp.
        /// </summary>
        public void CopyFrom(Ohlc d, bool copyDataAlso = false)
            {
            O = d.O;
            H = d.H;
            L = d.L;
            C = d.C;
            Volume = d.Volume;
            HasData = d.HasData;

            if (copyDataAlso)
                Date = d.Date;
            }

        /// <summary>
        /// Fails on a date before 1500-01-01 (which includes default(DateTime)), a zero or negative
        /// O or C, or a negative Volume. A bad H or L fails unless fixIfPossible is set, in which
        /// case it is set to C. For example, H=9 and C=9.5 gives H=9.5. The H, L and Volume
        /// messages are logged even when showErrors is false.
        /// </summary>
        public bool IsValid(bool fixIfPossible, bool showErrors= true, bool showWarningsNotErrors= false)     // Returns false if bad
            {
            if (Date < new DateTime(1500, 1, 1))
                {
                if (showErrors)
                    Log.WarningOrError(showWarningsNotErrors, "Bad time. [" + this + "]");
                return false;
                }

            if (O <= 0.0m || C <= 0.0m)
                {
                if (showErrors)
                    Log.WarningOrError(showWarningsNotErrors, "Rates are zero. [" + this + "]");
                return false;
                }

            // O is not compared with H or L; only the close is required to lie within the range.
            if (H <= 0.0m || C > H)
                {
                if (fixIfPossible == false)
                    {
                    Log.WarningOrError(showWarningsNotErrors, "H Rate Problem. [" + this + "]");
                    return false;
                    }
                Log.Warning("H Rate Problem. [" + this + "] Fixing...");
                H = C;
                }

            if (L <= 0.0m || C < L)
                {
                if (fixIfPossible == false)
                    {
                    Log.WarningOrError(showWarningsNotErrors, "L Rate Problem. [" + this + "]");
                    return false;
                    }
                Log.Warning("L Rate Problem. [" + this + "] Fixing...");
                L = C;
                }

            if (Volume < 0.0m)
                {
                Log.WarningOrError(showWarningsNotErrors, "Volume is negative. [" + this + "]");
                return false;
                }
            return true;
            }

        public string GetOhlcAsString(string format = "N8")
            {
            return "[ " + O.ToString(format) + ", " + H.ToString(format) + ", " + L.ToString(format) + ", " + C.ToString(format) + " ]";
            }

        /// <summary>
        /// With the default format this gives the same text as the parameterless ToString override
        /// below, for example 5/03/2021 14:30 &gt; [ 1.00000000, ... ], V: 10.000.
        /// </summary>
        public string ToString(string format = "N8")
            {
            if (HasData == false)
                return Date.ToString("d/MM/yyyy HH:mm") + " > [ no data ]";
            return Date.ToString("d/MM/yyyy HH:mm") + " > " + GetOhlcAsString(format) + ", V: " + Volume.ToString("N3");
            }

        public override string ToString()
            {
            if (HasData == false)
                return Date.ToString("d/MM/yyyy HH:mm") + " > [ no data ]";
            return Date.ToString("d/MM/yyyy HH:mm") + " > " + GetOhlcAsString() + ", V: " + Volume.ToString("N3");
            }

        /// <summary>
        /// Omits the year and prints only the close, in default decimal formatting, plus the volume
        /// with two decimals.
        /// </summary>
        public string ToShortString()
            {
            if (HasData == false)
                return Date.ToString("d/MM HH:mm") + " > [ no data ]";
            return Date.ToString("d/MM HH:mm") + " > " + C.ToString() + ", " + Volume.ToString("N2");
            }

        public string ToShortString(string formatString)
            {
            if (HasData == false)
                return Date.ToString("d/MM HH:mm") + " > [ no data ]";
            return Date.ToString("d/MM HH:mm") + " > " + C.ToString(formatString) + ", " + Volume.ToString("N2");
            }
        }

    /// <summary>
    /// Indicator results stored per bar. Nothing here computes them, and StandardDeviation is a
    /// double while the other fields are decimal.
    /// </summary>
    public class OhlcVars
        {
        public decimal StdDevAverage;
        public decimal Deviation;
        
        public double StandardDeviation;

        // Trend Vars
        public decimal SMA;

        public decimal UpperBB;
        public decimal LowerBB;
        }

    }

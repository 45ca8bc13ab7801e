/*
 * Keeps a time-ordered list of Ohlc bars spaced one TimeStep apart and derives per-bar statistics
 * from them. The constructor can pre-create bars between two snapped dates. AddData snaps each
 * incoming date with GetNearestDate, appends bars to keep the spacing contiguous, and copies
 * values into the matching slot. After loading, callers invoke FinishedAddingOrUpdatingData,
 * directly or through TrimEntriesWithNoData; it fills interior gaps with the previous bar's close,
 * then computes deviation, standard deviation, SMA and Bollinger bands over windows taken from
 * GetDataAround. _allDataFilled is cleared on every successful add, so gap filling reruns only
 * after a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Engine.Finance
{
    /// <summary>
    /// A set of price data based on time intervals, could contain a contiguous range of data.
    /// </summary>
    public class OhlcSet
    {
        public string Title;
        public TimeSpan TimeStep;
        public List<Ohlc> Data;
        /// <summary>
        /// Gates extending the list past its last bar in AddData; set from the constructor's
        /// allowAddingOutsideOfTimes argument in both the ranged and unranged cases, and left false
        /// if only one bound is given.
        /// </summary>
        bool _allowAddingOutsideOfTimes = false;
        /// <summary>
        /// Cleared by AddData and set by FillMissingData, so repeated fill calls skip their scan
        /// until data changes.
        /// </summary>
        bool _allDataFilled = false;
        /// <summary>
        /// Window widths are halved by integer division in GetDataAround, so 10 yields an 11-bar
        /// window (index-5 through index+5).
        /// </summary>
        int _smaRange = 10;
        int _stdDevRange = 10;
        /// <summary>
        /// Chosen from the price range in PerformCalculations and used only when formatting log
        /// output.
        /// </summary>
        string _formatStr;
        /// <summary>
        /// Bands sit this many standard deviations above and below the SMA.
        /// </summary>
        decimal _bbMult = 2m;
        public bool DebugOn = false;
        public OhlcSet(TimeSpan timeStep, DateTime? fromTime = null, DateTime? toTime = null, bool allowAddingOutsideOfTimes = true)
        {
            TimeStep = timeStep;
            Data = new List<Ohlc>();

            if (fromTime != null && toTime != null)
            {
                /** Must add every single data point with a given time step to ensure contiguous data. 
                Otherwise if user sets no range, we can expect them to define every entry with timeStep interval. */
                var fromDate = GetNearestDate(fromTime.Value);
                var toDate = GetNearestDate(toTime.Value);
                // If either bound fails to snap (MinValue or an unsupported TimeStep), no bars are
                // pre-created; the loop otherwise adds one bar per step, inclusive of both ends.
                if (fromDate != null && toDate != null)
                {
                    for (var dt = fromDate.Value; dt <= toDate; dt += timeStep)
                        Data.Add(new Ohlc(dt));
                }
                _allowAddingOutsideOfTimes = allowAddingOutsideOfTimes;
            }
            else if (fromTime != null || toTime != null)
            { Log.Error("If specifiying times, must specifiy both from and to times."); }
            else
            {
                if (allowAddingOutsideOfTimes == true)
                { _allowAddingOutsideOfTimes = true; }
            }
        }
        /// <summary>
        /// Adds data making sure the ranges are filled properly. Any time frames that would be skipped get
        /// empty entries.
        /// </summary>
        public bool AddData(Ohlc data)
        {
            // Because dates are snapped, two inputs landing in the same slot overwrite the same
            // bar, the later one winning.
            var nearestDateToUse = GetNearestDate(data.Date);
            if (nearestDateToUse == null)
                return false;
            // The first entry fixes the grid origin; every later date is measured from
            // Data.First().Date.
            if (Data.Count == 0)
            {
                Log.Info("Creating first entry at " + nearestDateToUse.Value.ToString());
                var newEntry = new Ohlc(nearestDateToUse.Value);
                newEntry.CopyFrom(data);
                Data.Add(newEntry);
                _allDataFilled = false;
                return true;
            }
            // Ensure [timeStep] seconds are between each entry. Create ones for any inbetween ranges not included.
            var timeSpan = (nearestDateToUse.Value - Data.First().Date).TotalSeconds / TimeStep.TotalSeconds;
            // A fractional ratio means the date is off the grid set by the first entry, and it is
            // rejected.
            if (timeSpan != (int)timeSpan)
            {
                Log.Error("Timestep problem (" + timeSpan + ").");
                return false;
            }
            // Dates before the first bar are always rejected; the flag only changes the message.
            if (timeSpan < 0)
            {
                if (_allowAddingOutsideOfTimes == false)
                {
                    Log.Error("Date " + nearestDateToUse + " is before from date " + Data.First().Date + ".");
                    return false;
                }
                Log.Error("Date " + nearestDateToUse + " is before from date " + Data.First().Date + " (not supported yet).");
                return false;
            }
            else if (timeSpan >= Data.Count)
            {
                if (_allowAddingOutsideOfTimes == false)
                {
                    Log.Error("Date " + nearestDateToUse + " is after end date " + Data.Last().Date + ".");
                    return false;
                }
                var curTime = Data.Last().Date;
                // Continuing the example, with bars at 10:00 and 10:15 the loop appends 10:30 and
                // 10:45 until Count is 4. The new bars carry only a date and are later treated by
                // FillMissingData or trimming.
                while (Data.Count <= timeSpan)
                {
                    curTime += TimeStep;
                    Log.Info("Adding data at " + curTime.ToString());
                    var newEntry = new Ohlc(curTime);
                    Data.Add(newEntry);
                }
            }
            // Looks the slot up by exact date rather than by index, so it fails if a stored date
            // does not match the snapped one exactly.
            var entry = Data.Where(x => x.Date == nearestDateToUse).FirstOrDefault();
            if (entry == null)
            {
                Log.Error("Data for date " + nearestDateToUse + " not found.");
                return false;
            }
            entry.CopyFrom(data);
            _allDataFilled = false;
            return true;
        }
        /// <summary>
        /// Gets the nearest date to the given date parameter, snapping to the interval equal to the TimeStep.
        /// </summary>
        DateTime? GetNearestDate(DateTime dt)
        {
            // MinValue is treated as an unset date.
            if (dt == DateTime.MinValue)
            {
                Log.ErrorBadParameters();
                return null;
            }
            // Only these nine step sizes are handled; any other TimeStep makes the constructor
            // range and every AddData call fail.
            if (TimeStep == TimeSpan.FromSeconds(15))
            { return dt.GetNearestToSecondsSnap(15); }
            else if (TimeStep == TimeSpan.FromSeconds(30))
            { return dt.GetNearestToSecondsSnap(30); }
            else if (TimeStep == TimeSpan.FromMinutes(1))
            { return dt.GetNearestToMinutesSnap(1); }
            else if (TimeStep == TimeSpan.FromMinutes(15))
            { return dt.GetNearestToMinutesSnap(15); }
            else if (TimeStep == TimeSpan.FromMinutes(30))
            { return dt.GetNearestToMinutesSnap(30); }
            else if (TimeStep == TimeSpan.FromHours(1))
            { return dt.GetNearestToHoursSnap(1); }
            else if (TimeStep == TimeSpan.FromHours(2))
            { return dt.GetNearestToHoursSnap(2); }
            else if (TimeStep == TimeSpan.FromHours(4))
            { return dt.GetNearestToHoursSnap(4); }
            else if (TimeStep == TimeSpan.FromDays(1))
            { return dt.GetNearestToDaysSnap(1); }
            else
            {
                Log.Error("Unsupported time step: " + TimeStep);
                return null;
            }
        }
        /// <summary>
        /// Strips bars without data from both ends, one per pass, checking the front before the
        /// back, until both ends hold data or the list is empty. Interior empty bars are kept for
        /// FillMissingData. Returns whether anything was removed.
        /// </summary>
        public bool TrimEntriesWithNoData(bool callFinishedAddingOrUpdatingDataIfChangedEntries, bool debugOn = false)
        {
            bool removedEntries = false;
            bool stillRemoving = true;
            while (stillRemoving == true)
            {
                if (Data.Count > 0 && Data.First().HasData == false)
                {
                    if (debugOn == true)
                    { Log.Info("Removing empty first entry at " + Data.First().Date + "."); }
                    Data.RemoveAt(0);
                    removedEntries = true;
                }
                else if (Data.Count > 0 && Data.Last().HasData == false)
                {
                    if (debugOn == true)
                    { Log.Info("Removed empty last entry at " + Data.Last().Date + "."); }
                    Data.RemoveAt(Data.Count - 1);
                    removedEntries = true;
                }
                else
                {
                    stillRemoving = false;
                }
            }
            // Recalculates only when the list actually changed and the caller asked for it.
            if (removedEntries && callFinishedAddingOrUpdatingDataIfChangedEntries)
                FinishedAddingOrUpdatingData();
            return removedEntries;
        }
        /// <summary>
        /// Call this function after adding entire set of data or updating some entries.
        /// 1. Fills missing entries (in between entries) with data from last valid entry.
        /// 2. Performs calculations (BB, SMA, etc).
        /// </summary>
        public void FinishedAddingOrUpdatingData()
        {
            // PerformCalculations calls FillMissingData again, but the flag set here makes that
            // second call return at once.
            FillMissingData();
            PerformCalculations();
        }
        /// <summary>
        /// Fills in entries inbetween valid entries with data from last valid entry.
        /// </summary>
        void FillMissingData()
        {
            if (_allDataFilled)
                return;
            if (Data.Count == 0)
                return;
            // Find first and last entries with data
            int firstDataIdx = -1;
            int lastDataIdx = -1;
            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].HasData)
                {
                    if (firstDataIdx < 0)
                        firstDataIdx = i;
                    lastDataIdx = i;
                }
            }
            // With no bar holding data there is nothing to copy, so the set is marked filled as
            // is.
            if (firstDataIdx < 0)
            {
                _allDataFilled = true;
                return;
            }
            for (int i = 0; i < Data.Count; i++)
            {
                // Because the loop runs forward, the bar before a gap is either original data or
                // one filled on the previous iteration. Example: bar 2 closes at 5 and bars 3 and
                // 4 are empty, so bar 3 becomes 5/5/5/5 and bar 4 copies bar 3. If the previous
                // bar still reports no data, an internal error is logged instead.
                if (i >= firstDataIdx && i < lastDataIdx && !Data[i].HasData)
                {
                    if (i > 0 && Data[i - 1].HasData)
                    {
                        var prevData = Data[i - 1];
                        Data[i].SetFrom(prevData.C, prevData.C, prevData.C, prevData.C);
                    }
                    else
                    { Log.ErrorInternalError(); }
                }
            }
            // Set even if an internal error was logged above.
            _allDataFilled = true;
        }
        public int GetNumberOfEntries()
        {
            return Data.Count;
        }
        public bool HasEntriesWithData()
        {
            if (Data.Count == 0)
                return false;
            foreach (var item in Data)
            {
                if (item.HasData)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Performs calculations such as SMA, standard deviation, bollinger bands. Fills in missing data first.
        /// </summary>
        void PerformCalculations()
        {
            if (Data.Count == 0)
                return;
            FillMissingData();
            // Min and max span every bar, including empty ones left at the ends.
            var min = Data.Min(x => x.L);
            var max = Data.Max(x => x.H);
            decimal diff = max - min;
            // Example: low 1.20 and high 1.25 give diff 0.05, which passes the 0.01 test, so N4
            // prints four decimals. A diff at or below 1e-12 falls through to N20.
            if (diff > 100m)
                _formatStr = "N0";
            else if (diff > 10m)
                _formatStr = "N1";
            else if (diff > 1m)
                _formatStr = "N2";
            else if (diff > 0.1m)
                _formatStr = "N3";
            else if (diff > 0.01m)
                _formatStr = "N4";
            else if (diff > 0.001m)
                _formatStr = "N5";
            else if (diff > 0.0001m)
                _formatStr = "N6";
            else if (diff > 0.00001m)
                _formatStr = "N7";
            else if (diff > 0.000001m)
                _formatStr = "N8";
            else if (diff > 0.0000001m)
                _formatStr = "N9";
            else if (diff > 0.00000001m)
                _formatStr = "N10";
            else if (diff > 0.000000001m)
                _formatStr = "N11";
            else if (diff > 0.0000000001m)
                _formatStr = "N12";
            else if (diff > 0.00000000001m)
                _formatStr = "N13";
            else if (diff > 0.000000000001m)
                _formatStr = "N14";
            else
                _formatStr = "N20";
            // Deviation and Standard deviation
            if (_stdDevRange > 1)
            {
                // The first pass must finish for every bar before the second, because the second
                // reads its neighbours' Deviation values.
                for (int i = 0; i < Data.Count; i++)
                {
                    var range = GetDataAround(_stdDevRange, i, true);
                    // Each bar's deviation is measured from the average close of its own window,
                    // not from a global mean.
                    Data[i].Vars.StdDevAverage = range.Average(x => x.C);
                    Data[i].Vars.Deviation = Data[i].C - Data[i].Vars.StdDevAverage;

                    // Bar 10 is logged as a single debug sample.
                    if (i == 10)
                    {
                        Log.Debug("StdDevAverage: " + Data[i].Vars.StdDevAverage.ToString(_formatStr) +
                            ", Dev: " + Data[i].Vars.Deviation.ToString(_formatStr));
                    }
                }
                for (int i = 0; i < Data.Count; i++)
                {
                    var range = GetDataAround(_stdDevRange, i, true);
                    // Squared deviations are divided by the window size, not size minus one. Each
                    // term uses the neighbour's own window average.
                    var squaresSum = range.Sum(x => x.Vars.Deviation * x.Vars.Deviation);
                    // Converted to double because Math.Sqrt works on doubles. The result is cast
                    // back to decimal when the bands are built.
                    var squaresSumAvg = (double)(squaresSum / range.Count);
                    Data[i].Vars.StandardDeviation = System.Math.Sqrt(squaresSumAvg);

                    if (i == 10)
                    {
                        Log.Debug("squaresSum: " + squaresSum.ToString(_formatStr) + ", squaresSumAvg: " + squaresSumAvg.ToString(_formatStr) + 
                            ", SD: " + Data[i].Vars.StandardDeviation.ToString(_formatStr));
                    }
                }
            }
            // The SMA window is independent of the standard-deviation window; bands use whatever
            // StandardDeviation each bar currently holds.
            if (_smaRange > 1)
            {
                for (int i = 0; i < Data.Count; i++)
                {
                    // SMA
                    var range = GetDataAround(_smaRange, i, true);
                    Data[i].Vars.SMA = range.Average(x => x.C);
                    // Example: SMA 100, standard deviation 1.5, multiplier 2 gives an upper band
                    // of 103 and a lower band of 97.
                    Data[i].Vars.UpperBB = Data[i].Vars.SMA + (decimal)System.Math.Abs(Data[i].Vars.StandardDeviation) * _bbMult;
                    Data[i].Vars.LowerBB = Data[i].Vars.SMA - (decimal)System.Math.Abs(Data[i].Vars.StandardDeviation) * _bbMult;
                }
            }
            // Dumps every bar with its derived values when DebugOn is set.
            if (DebugOn == true)
            {
                Log.Info(Title + ": Std Dev Range: " + _stdDevRange + ", SMA Range: " + _smaRange);
                for (int i = 0; i < Data.Count; i++)
                {
                    var entry = Data[i];
                    Log.Info(entry.ToShortString(_formatStr) + 
                        " (Dev: " + entry.Vars.Deviation.ToString(_formatStr) + 
                        ", SMA: " + entry.Vars.SMA.ToString(_formatStr) +
                        ", SDEV: " + entry.Vars.StandardDeviation.ToString(_formatStr) + ")" );
                }
            }
        }
        /// <summary>
        /// Gets the data directly around the given dataIndex.
        /// </summary>
        /// <param name="totalRange">Can be even or odd. Range of data about the given entry. </param>
        /// <param name="dataIndex">Index of the data entry.</param>
        /// <param name="addEntriesForValuesOutOfRange">If entries go outside the range, should the list contain the body of entry at start or end?</param>
        /// <returns></returns>
        List<Ohlc> GetDataAround(int totalRange, int dataIndex, bool addEntriesForValuesOutOfRange)
        {
            var list = new List<Ohlc>();
            if (Data.Count == 0)
                return list;
            // Example: totalRange 10, dataIndex 0, 20 bars gives halfRange 5 and i from -5 to 5.
            // Five out-of-range slots repeat Data[0], so the list holds 11 entries with the first
            // bar counted six times. An even range yields totalRange + 1 entries; an odd range
            // such as 5 yields 5.
            int halfRange = totalRange / 2;
            int start = dataIndex - halfRange;
            int end = dataIndex + halfRange;
            for (int i = start; i <= end; i++)
            {
                if (i >= 0 && i < Data.Count)
                {
                    list.Add(Data[i]);
                }
                else if (addEntriesForValuesOutOfRange)
                {
                    if (i < 0)
                    { list.Add(Data.First()); }
                    else
                    { list.Add(Data.Last()); }

                }
            }
            return list;
        }
    }
}

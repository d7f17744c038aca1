/*
 * Splits the two quad channels into peak-to-peak strides, mirrors each stride's sample range onto
 * the same-side hamstring and glute channels, and resamples valid strides to TimeNormalizationN
 * values. Callers set parameters and data, and then Start runs those three steps in that order.
 * Each step depends on the stride lists filled by the one before. A single read cursor is shared
 * by MovePosFrwd, the peak test and the chopper: _posIndex, with its value, its neighbours and an
 * end flag. Because of that shared cursor, chopping must handle one channel at a time. The peak
 * test and the contact-time search also read the hamstring channels directly, so those channels
 * must cover the quad positions being scanned.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ViliPetek.LinearAlgebra;
using System.Threading.Tasks;

namespace CalculationBase.X_UtilsLibrary
{
    // This class will do the Stride postprocessing (chop, differences, normalize time)
    public class Strider
    {
        static int DEFAULT_SAMPLINGRATE = 25;
        /// <summary>
        /// Defaults used by the three-argument SetParameters: a peak must exceed 60, a relax level
        /// of 20 is stored on each stride, and strides are resampled to 100 values.
        /// </summary>
        static int DEFAULT_MIN_PEAK_AMPLITUDE = 60;
        static int DEFAULT_MIN_RELAX_AMPLITUDE = 20;
        static int DEFAULT_TIME_NORMALIZATION_SAMPLES = 100;

        List<int> _oneStride;

        /// <summary>
        /// Sample lists per channel, where the index is the sample number; the order follows
        /// SetData: LQ, RQ, LH, RH, LG, RG.
        /// </summary>
        List<int> _oneChannel;
        List<int> _twoChannel;
        List<int> _threeChannel;
        List<int> _fourChannel;
        List<int> _fiveChannel;
        List<int> _sixChannel;

        /// <summary>
        /// Stride lists in the same channel order. Only the first two are cut from their own
        /// signal. The other four are rebuilt from the quad stride ranges.
        /// </summary>
        List<Stride> _oneStrides;
        List<Stride> _twoStrides;
        List<Stride> _threeStrides;
        List<Stride> _fourStrides;
        List<Stride> _fiveStrides;
        List<Stride> _sixStrides;

        private object locker = new object();

        /// <summary>
        /// Read cursor state shared by MovePosFrwd, CheckIfPositionIsPeak and
        /// CutToSinglePeakStrides; -1 in a value field means that position lies outside the
        /// channel.
        /// </summary>
        bool _posAtEOF;
        int _posValue = -1;
        int _posNextValue = -1;
        int _posPrevValue = -1;
        int _posIndex = -1;

        public bool IsParametersSet { get; private set; }
        public bool IsDataSet { get; private set; }

        public int StartOffset;
        public int EndOffset;
        public int TimeNormalizationN;
        public int SamplingRate;
        public int MinimumPeakAmplitude;
        public int MinimumRelaxAmplitude = DEFAULT_MIN_RELAX_AMPLITUDE;
        /// <summary>
        /// This class never assigns it, so it keeps the int default 0, and the hamstring
        /// local-maximum tests only require a sample above 0.
        /// </summary>
        int _globalThresholdForContactPointEvaluation;

        bool ExtractFromQuads;
        bool IsRunning;

        /// <summary>
        /// Gets one entry per stride that TimeNormalize handles, across all channels in channel
        /// order; it is not one list per channel.
        /// </summary>
        List<List<int>> normalizedList = new List<List<int>>();

        public Strider() { }

        /// <summary>
        /// Sets the parameters, using defaults for the amplitudes and the time normalization.
        /// </summary>
        /// <returns>A summary of the settings.</returns>
        public string SetParameters(int startOffset, int endOffset, int samplingRate)
        {
            return SetParameters(startOffset,
                endOffset,
                samplingRate,
                DEFAULT_MIN_PEAK_AMPLITUDE,
                DEFAULT_MIN_RELAX_AMPLITUDE,
                DEFAULT_TIME_NORMALIZATION_SAMPLES,
                true,
                true);
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <returns>A summary of the settings.</returns>
        /// <param name="startOffset">Start offset.</param>
        /// <param name="endOffset">End offset.</param>
        /// <param name="samplingRate">Sampling rate.</param>
        /// <param name="minimumPeakAmplitude">Minimum peak amplitude.</param>
        /// <param name="minimumRelaxAmplitude">Minimum relax amplitude.</param>
        /// <param name="timeNormalizationSamples">Time normalization samples.</param>
        /// <param name="extractFromQuads">If set to <c>true</c> extract from quads.</param>
        /// <param name="isRunning">If set to <c>true</c> is running.</param>
        public string SetParameters(int startOffset,
            int endOffset,
            int samplingRate,
            int minimumPeakAmplitude,
            int minimumRelaxAmplitude,
            int timeNormalizationSamples,
            bool extractFromQuads,
            bool isRunning)
        {
            // Values are only stored, not checked. A SamplingRate of 0 makes the later 1000 / Hz
            // throw a divide-by-zero. A rate above 1000 makes that integer step 0 ms.
            StartOffset = startOffset;
            EndOffset = endOffset;
            SamplingRate = samplingRate;
            MinimumPeakAmplitude = minimumPeakAmplitude;
            MinimumRelaxAmplitude = minimumRelaxAmplitude;
            TimeNormalizationN = timeNormalizationSamples;
            ExtractFromQuads = extractFromQuads;
            IsRunning = isRunning;
            // Start needs this flag together with IsDataSet, and clears both after a full run.
            IsParametersSet = true;
            // The summary only echoes the arguments; it has no effect on processing.
            return "\n" +
                "Settings:\n" +
                "------------\n" +
                "Start Offset count: " + StartOffset + "\n" +
                "End Offset count: " + EndOffset + "\n" +
                "Sampling Rate: " + SamplingRate + "\n" +
                "Minimum Peak amplitude: " + MinimumPeakAmplitude + "\n" +
                "Minimum Relax amplitude: " + minimumRelaxAmplitude + "\n" +
                "Time Normalization sampled to: " + TimeNormalizationN + "\n" +
                "Extract primarily from quads: " + ExtractFromQuads.ToString() + "\n" +
                "Is Running: " + isRunning.ToString() + "\n" +
                "------------";
        }

        /// <summary>
        /// Sets the <see cref="T:CalculationBase.X_UtilsLibrary.Strider"/> data.
        /// </summary>
        /// <param name="data">Data.</param>
        public void SetData(List<int[]> data)
        {
            // Each call starts fresh stride lists, which drops the previous run's strides.
            // normalizedList is left as it was until DoTimeNormalize replaces it.
            _oneStrides = new List<Stride>();
            _twoStrides = new List<Stride>();
            _threeStrides = new List<Stride>();
            _fourStrides = new List<Stride>();
            _fiveStrides = new List<Stride>();
            _sixStrides = new List<Stride>();

            _oneChannel = new List<int>();
            _twoChannel = new List<int>();
            _threeChannel = new List<int>();
            _fourChannel = new List<int>();
            _fiveChannel = new List<int>();
            _sixChannel = new List<int>();

            // Each row holds one sample per channel, and column j goes to channel j+1. Columns
            // beyond the sixth are ignored, and short rows leave later channels shorter. Example:
            // rows {10,20,30} and {11,21,31} give channel 1 = [10,11], 2 = [20,21] and 3 =
            // [30,31], while channels 4 to 6 stay empty.
            for (int i = 0; i < data.Count; i++)
            {
                for (int j = 0; j < data[i].Length; j++)
                {
                    switch (j)
                    {
                        case 0: // channel 1 = LQ
                            _oneChannel.Add(data[i][j]);
                            break;
                        case 1: // channel 2 = RQ
                            _twoChannel.Add(data[i][j]);
                            break;
                        case 2: // channel 3 = LH
                            _threeChannel.Add(data[i][j]);
                            break;
                        case 3: // channel 4 = RH
                            _fourChannel.Add(data[i][j]);
                            break;
                        case 4: // channel 5 = LG
                            _fiveChannel.Add(data[i][j]);
                            break;
                        case 5: // channel 6 = RG
                            _sixChannel.Add(data[i][j]);
                            break;

                        default:
                            break;
                    }
                }
            }

            IsDataSet = true;
        }

        /// <summary>
        /// Each step runs on the thread pool in a fixed order, because each step needs the strides
        /// built by the one before. The step methods can only return true. An exception inside any
        /// step propagates out through its await rather than producing a partial result string.
        /// </summary>
        public async Task<string> Start()
        {
            var resultString = "";

            if (IsParametersSet && IsDataSet)
            {
                bool choppedOk = await DoChopToStrides();
                if (choppedOk)
                {
                    resultString = "chopped.";

                    bool appendedCompleteStrideInfoOk = await DoAppendAllChannelWithSameData();

                    if (appendedCompleteStrideInfoOk)
                    {
                        resultString = "chopped. normalized.";

                        bool timeNormalizedOk = await DoTimeNormalize();
                        if (timeNormalizedOk)
                        {
                            resultString = "Success";
                            // Clearing both flags means SetParameters and SetData must be called
                            // again before another run; the results stay readable through the
                            // getters.
                            IsDataSet = false;
                            IsParametersSet = false;
                        }
                    }
                }
            }
            else
            {
                // Missing parameters are reported before missing data.
                if (!IsParametersSet)
                    return "Parameters not set! Call 'SetParameters() first!'";
                if (!IsDataSet)
                    return "Data not set! Call 'SetData()' first!";
            }

            return resultString;
        }

        /// <summary>
        /// Counts channel-1 (LQ) strides, valid or not, and returns 0 before any SetData.
        /// </summary>
        public int GetLastAnalysisCount()
        {
            int result = 0;
            if (_oneStrides != null) result = _oneStrides.Count;
            return result;
        }

        /// <summary>
        /// Needs SetData first, since it walks the first two stride lists. It returns six values:
        /// the total ms of valid channel-1 strides, their share of all channel-1 ms in percent, the
        /// same two figures for channel 2, and then the invalid-stride counts for channels 1 and 2.
        /// Example: a valid 800 ms stride and an invalid 400 ms stride give 800, 66.67 and 1. An
        /// empty list leaves its values at 0.
        /// </summary>
        public double[] GetLastAnalysisFrequency()
        {
            double totalLengthInMsOfGoodStrides = 0;
            double totalLengthInMsOfBadStrides = 0;

            double totalLengthInMsOfLeftHamsGoodStrides = 0;
            double totalLengthInMsOfLeftHamsBadStrides = 0;

            double totalLengthInMsAnalyzed = 0;
            double totalLengthInMsAnalyzedP2 = 0;

            double goodLeftHamsFrequency = 0;
            double goodLeftHamsFrequencyP2 = 0;

            double badStridesCount = 0;
            double badStridesCountP2 = 0;


            foreach (var stride in _oneStrides)
            {
                if (stride.IsValidStride)
                    totalLengthInMsOfGoodStrides += stride.LengthInMs;
                else badStridesCount++;

                totalLengthInMsAnalyzed += stride.LengthInMs;
                // Recomputed on every pass, so the value that remains is the ratio over the whole
                // list.
                goodLeftHamsFrequency = (totalLengthInMsOfGoodStrides / totalLengthInMsAnalyzed) * 100;
            }

            foreach (var stride in _twoStrides)
            {
                if (stride.IsValidStride)
                    totalLengthInMsOfLeftHamsGoodStrides += stride.LengthInMs;
                else badStridesCountP2++;

                totalLengthInMsAnalyzedP2 += stride.LengthInMs;
                goodLeftHamsFrequencyP2 = (totalLengthInMsOfLeftHamsGoodStrides / totalLengthInMsAnalyzedP2) * 100;
            }

            return new double[] { totalLengthInMsOfGoodStrides, 
                goodLeftHamsFrequency,
                totalLengthInMsOfLeftHamsGoodStrides, 
                goodLeftHamsFrequencyP2,
                badStridesCount,
                badStridesCountP2
            };
        }

        public string GetLastExpectedAmountOfStrides(int cadence)
        {
            string result = "";

            return result;
        }

        /// <summary>
        /// Returns the stride lists themselves in channel order, not copies, so callers see and can
        /// change the same Stride objects. The entries are null before any SetData.
        /// </summary>
        public List<List<Stride>> GetAllStrideChannels()
        {
            List<List<Stride>> result = new List<List<Stride>>();

            result.Add(_oneStrides);
            result.Add(_twoStrides);
            result.Add(_threeStrides);
            result.Add(_fourStrides);
            result.Add(_fiveStrides);
            result.Add(_sixStrides);

            return result;
        }

        /// <summary>
        /// Returns the flat list built by TimeNormalize; its entries follow strides, not channels.
        /// </summary>
        public List<List<int>> GetNormalizedStrideChannels()
        {
            return normalizedList;
        }

        /// <summary>
        /// The index selects an entry of normalizedList, which holds one entry per handled stride.
        /// Index 0 is therefore the first stride that added an entry, not channel 1. An index out
        /// of range gives null.
        /// </summary>
        public List<int> GetNormalizedStrideChannels(int zeroIndexChannel)
        {
            if (normalizedList.Count > zeroIndexChannel)
            {
                return normalizedList[zeroIndexChannel];
            }
            else
            {
                return null;
            }
        }

        // This method sets the data, averaging each channel first
        public void SetData(List<int> data1, List<int> data2, List<int> data3,
            List<int> data4, List<int> data5, List<int> data6)
        {
            _oneStride = new List<int>();
            Averager averager = new Averager(1);

            // Unlike the row-based overload, this also clears earlier normalized results.
            normalizedList = new List<List<int>>();

            _oneStrides = new List<Stride>();
            _twoStrides = new List<Stride>();
            _threeStrides = new List<Stride>();
            _fourStrides = new List<Stride>();
            _fiveStrides = new List<Stride>();
            _sixStrides = new List<Stride>();

            // Each sample is replaced in place by the Averager method for its channel. The
            // caller's own lists are therefore changed, and then kept as the channel data.
            for (int i = 0; i < data1.Count; i++)
            {
                data1[i] = averager.GetAveragedChannel1(data1[i]);
            }
            for (int i = 0; i < data2.Count; i++)
            {
                data2[i] = averager.GetAveragedChannel2(data2[i]);
            }
            for (int i = 0; i < data3.Count; i++)
            {
                data3[i] = averager.GetAveragedChannel3(data3[i]);
            }
            for (int i = 0; i < data4.Count; i++)
            {
                data4[i] = averager.GetAveragedChannel4(data4[i]);
            }
            for (int i = 0; i < data5.Count; i++)
            {
                data5[i] = averager.GetAveragedChannel5(data5[i]);
            }
            for (int i = 0; i < data6.Count; i++)
            {
                data6[i] = averager.GetAveragedChannel6(data6[i]);
            }

            _oneChannel = data1;
            _twoChannel = data2;
            _threeChannel = data3;
            _fourChannel = data4;
            _fiveChannel = data5;
            _sixChannel = data6;

            IsDataSet = true;
        }

        /// <summary>
        /// Only the quad channels are chopped. Hamstring and glute strides come from
        /// DoAppendAllChannelWithSameData, which must run after this.
        /// </summary>
        public async Task<bool> DoChopToStrides()
        {
            bool result = false;
            await Task.Run(() =>
            {
                // Runs one after the other on a single worker, because CutToSinglePeakStrides
                // moves the shared cursor fields.
                CutToSinglePeakStrides(_oneChannel, _oneStrides, "LQ");
                CutToSinglePeakStrides(_twoChannel, _twoStrides, "RQ");
                result = true;
            });
            return result;
        }

        /// <summary>
        /// Needs the quad strides from DoChopToStrides. Channel 1 produces the left hamstring and
        /// glute lists, and channel 2 the right ones, replacing lists 3 to 6.
        /// </summary>
        public async Task<bool> DoAppendAllChannelWithSameData()
        {
            bool result = false;
            await Task.Run(() =>
            {
                AppendHamsAndGlutesStrideInformationBasedOnQuads(_oneStrides);
                AppendHamsAndGlutesStrideInformationBasedOnQuads(_twoStrides);
                result = true;
            });
            return result;
        }

        /// <summary>
        /// Channels are handled 1 to 6, each with its own sample list, so channel-1 entries come
        /// first in normalizedList; a channel without strides adds nothing.
        /// </summary>
        public async Task<bool> DoTimeNormalize()
        {
            bool result = false;
            await Task.Run(() =>
            {
                normalizedList = new List<List<int>>();
                if (_oneStrides.Count >= 1)
                    TimeNormalize(_oneStrides, _oneChannel);
                if (_twoStrides.Count >= 1)
                    TimeNormalize(_twoStrides, _twoChannel);
                if (_threeStrides.Count >= 1)
                    TimeNormalize(_threeStrides, _threeChannel);
                if (_fourStrides.Count >= 1)
                    TimeNormalize(_fourStrides, _fourChannel);
                if (_fiveStrides.Count >= 1)
                    TimeNormalize(_fiveStrides, _fiveChannel);
                if (_sixStrides.Count >= 1)
                    TimeNormalize(_sixStrides, _sixChannel);
                result = true;
            });
            return result;
        }

        private void AppendHamsAndGlutesStrideInformationBasedOnQuads(List<Stride> strides)
        /* This method takes the quads strides and extracts from the same
        proveded indexes (corresponding positions in the signal) and build
        new strides for Hams and Glutes. The primary properties are
        -LengthInSamples
        -LengthInMs
        -AbsoluteStartIndex and EndIndex - these are then used in TimeNormalization and
        extraction of e.g. the frequency.*/
        {
            // One hamstring and one glute stride are built per quad stride, with the same range,
            // timing, contact data and validity. This keeps lists 3 to 6 aligned one-to-one with
            // lists 1 and 2.
            List<Stride> hamsStrides = new List<Stride>();
            List<Stride> glutesStrides = new List<Stride>();

            foreach (var stride in strides)
            {
                Stride canvasForHamString = new Stride(stride.MeasurementFrequency, stride.MuscleName, stride.RunningCount);
                Stride canvasForGlutesString = new Stride(stride.MeasurementFrequency, stride.MuscleName, stride.RunningCount);

                canvasForHamString.AbsoluteStartIndex = stride.AbsoluteStartIndex;
                canvasForGlutesString.AbsoluteStartIndex = stride.AbsoluteStartIndex;

                canvasForHamString.AbsoluteEndIndex = stride.AbsoluteEndIndex;
                canvasForGlutesString.AbsoluteEndIndex = stride.AbsoluteEndIndex;

                canvasForHamString.ContactDuration = stride.ContactDuration;
                canvasForGlutesString.ContactDuration = stride.ContactDuration;

                canvasForHamString.ContactEndIndex = stride.ContactEndIndex;
                canvasForGlutesString.ContactEndIndex = stride.ContactEndIndex;

                canvasForHamString.ContactStartIndex = stride.ContactStartIndex;
                canvasForGlutesString.ContactStartIndex = stride.ContactStartIndex;

                // The contact index list is shared, not copied: the quad stride and both derived
                // strides hold the same List object.
                canvasForHamString.ContactPhaseIndexesInSamples = stride.ContactPhaseIndexesInSamples;
                canvasForGlutesString.ContactPhaseIndexesInSamples = stride.ContactPhaseIndexesInSamples;

                canvasForHamString.LengthInMs = stride.LengthInMs;
                canvasForGlutesString.LengthInMs = stride.LengthInMs;

                canvasForHamString.LengthInSamples = stride.LengthInSamples;
                canvasForGlutesString.LengthInSamples = stride.LengthInSamples;

                canvasForHamString.IsValidStride = stride.IsValidStride;
                canvasForGlutesString.IsValidStride = stride.IsValidStride;

                canvasForHamString.Samples = new List<int>();
                canvasForGlutesString.Samples = new List<int>();

                int passes = 0;
                // The range is inclusive, matching how the quad stride was cut. Positions past the
                // end of a shorter hamstring or glute channel are left out.
                for (int j = stride.AbsoluteStartIndex; j <= stride.AbsoluteEndIndex; j++)
                {
                    // The side comes from the quad name. 'LQ' reads channels 3 and 5 and renames
                    // the strides LH/LG. 'RQ' has no 'L', so it reaches the 'R' test and reads
                    // channels 4 and 6. The renaming happens inside the loop, so a stride with an
                    // empty range keeps the quad name.
                    if (canvasForHamString.MuscleName.Contains("L"))
                    {
                        if (_threeChannel.Count > j)
                            canvasForHamString.Samples.Add(_threeChannel[j]);
                        if (_fiveChannel.Count > j)
                            canvasForGlutesString.Samples.Add(_fiveChannel[j]);
                        canvasForHamString.MuscleName = "LH"; // Left Hams
                        canvasForGlutesString.MuscleName = "LG"; // Left Glute
                    }
                    else if (canvasForGlutesString.MuscleName.Contains("R"))
                    {
                        if (_fourChannel.Count > j)
                            canvasForHamString.Samples.Add(_fourChannel[j]);
                        if (_sixChannel.Count > j)
                            canvasForGlutesString.Samples.Add(_sixChannel[j]);
                        canvasForHamString.MuscleName = "RH"; // Right Hams
                        canvasForGlutesString.MuscleName = "RG"; // Right Glutes
                    }
                    passes++;
                }
                // Max and Average throw on an empty list, so the hamstring channel must reach each
                // stride's start; only the glute values are guarded.
                canvasForHamString.PeakAmplitude = canvasForHamString.Samples.Max();
                if (canvasForGlutesString.Samples.Count > 0)
                    canvasForGlutesString.PeakAmplitude = canvasForGlutesString.Samples.Max();

                canvasForHamString.AverageAmplitude = canvasForHamString.Samples.Average();
                if (canvasForGlutesString.Samples.Count > 0)
                    canvasForGlutesString.AverageAmplitude = canvasForGlutesString.Samples.Average();

                // The relax level is not measured; the configured MinimumRelaxAmplitude is stored,
                // as for quad strides.
                canvasForHamString.RelaxLevelAmplitude = MinimumRelaxAmplitude;
                if (canvasForGlutesString.Samples.Count > 0)
                    canvasForGlutesString.RelaxLevelAmplitude = MinimumRelaxAmplitude;

                hamsStrides.Add(canvasForHamString);
                glutesStrides.Add(canvasForGlutesString);
            }

            // The lists to replace are chosen from the first stride's new name. With no strides,
            // lists 3 to 6 keep their previous contents.
            if (strides.Count > 0)
            {
                if (hamsStrides[0].MuscleName.Contains("LH")) // if the first channel strides are LH strides, then channels 3 and 5 should be manipulated with the corresponding strides.
                {
                    _threeStrides = hamsStrides;
                    _fiveStrides = glutesStrides;
                }
                else if (glutesStrides[0].MuscleName.Contains("RG")) // if the second canvas strides are RG strides, then channels 4 and 6 should be manipulated with the corresponding strides.
                {
                    _fourStrides = hamsStrides;
                    _sixStrides = glutesStrides;
                }
            }
        }

        private void GetMoreData(List<Stride> strides, int relaxThreshold)
        {
            
        }

        private void CutToSinglePeakStrides(List<int> channelData, List<Stride> channelStrides, string seriesName)
        /* This is a special method in determining the strides.
        It takes the signal data are puts all samples in a stride
        assuming that a single peak + relax phse implies a single
        stride. A peak is determined as point where the signal is higher
        than the surrounding (previous and next point) and above a minimum
        threshold level.*/
        {
            // These three flags are never changed below, so every stride is marked as one-peak.
            bool isOnePeakStride = true;
            bool isTwoPeakStride = false;
            bool isMultiStride = false;
            //as in, more than two peaks stride

            bool peakFound = false;
            // lastPeakFound holds the closing index of the stride being built. lastPeak is the
            // previous accepted peak, used by the 13-sample gap test.
            int lastPeakFound = -1;

            int Hz = SamplingRate;
            int runningCount = 0;
            string muscleName = seriesName;
            // False only until the first accepted peak. That first peak does not close a stride,
            // so the first stride runs from StartOffset through two peaks; after that, each
            // accepted peak closes one.
            bool isOnePeakFound = false;
            int lastPeak = -1;

            _posAtEOF = false;
            // Starts one position before StartOffset, so the first MovePosFrwd lands on it and
            // loads its neighbours.
            _posIndex = -1 + StartOffset;
            MovePosFrwd(channelData);

            do //this unconditional loop takes the data packets and sorts them into strides
            {
                // A stride starts at the cursor: at StartOffset for the first stride, and at the
                // sample right after the previous closing peak for the rest.
                Stride singlePeakStride = new Stride(Hz, muscleName, runningCount);
                singlePeakStride.AbsoluteStartIndex = _posIndex;
                // Milliseconds per sample come from integer division. At 25 Hz, 1000 / 25 = 40, so
                // index 50 starts at 2000 ms. At 300 Hz the step is 3 ms, not 3.33.
                singlePeakStride.AbsoluteStartTime = TimeSpan.FromMilliseconds(singlePeakStride.AbsoluteStartIndex * (1000 / Hz));
                singlePeakStride.IsOnePeakStride = isOnePeakStride;
                singlePeakStride.IsTwoPeakStride = isTwoPeakStride;
                singlePeakStride.IsMultiStride = isMultiStride;

                int boundaryPos = _posIndex; /* boundary is the position that determines the bounds
                of the peak, described above*/

                do
                {
                    bool isPeak = CheckIfPositionIsPeak(lastPeak, isOnePeakFound, muscleName); // 3 conditions needed in order for position to be amtched as a peak. For more information inspect the method
                    // The closing peak is added but the cursor does not advance. That sample
                    // becomes both the last of this stride and lastPeak for the next.
                    if ((isPeak) && (isOnePeakFound))
                    {
                        peakFound = true;
                        singlePeakStride.Samples.Add(_posValue);
                    }
                    else if ((isPeak) && (!isOnePeakFound))
                    {
                        // The first accepted peak only sets isOnePeakFound; it stays inside the
                        // current stride, and the search goes on.
                        isOnePeakFound = true;
                        lastPeak = _posIndex;
                        isPeak = false;
                        singlePeakStride.Samples.Add(_posValue);
                        MovePosFrwd(channelData);
                    }
                    else
                    {
                        singlePeakStride.Samples.Add(_posValue);
                        MovePosFrwd(channelData);
                    }

                    if (peakFound)
                    {
                        lastPeakFound = _posIndex; // sets the stride ending index of the current peak
                    }
                }
                while ((!peakFound) && (!_posAtEOF)); // as long as a peak has not been found create a stride with _posIndex data

                if (peakFound) /* when a second peak is found (since otherwise, the first check in the loop would?
                                be interpreted as a new peak and change lastPeak) the _posIndex is used as the 
                                lastPeakFound and a new stride is created.*/
                {
                    singlePeakStride.AbsoluteEndIndex = lastPeakFound; /* sets the end point index to lastPeakFound,
                3 lines above*/
                    if (singlePeakStride.Samples.Count > 0)
                    {
                        // Samples always holds at least the closing peak here. Length example: 20
                        // samples at 25 Hz give 20 * 40 = 800 ms.
                        singlePeakStride.AverageAmplitude = singlePeakStride.Samples.Average();
                        singlePeakStride.LengthInSamples = singlePeakStride.Samples.Count;
                        singlePeakStride.PeakAmplitude = singlePeakStride.Samples.Max();
                        singlePeakStride.RelaxLevelAmplitude = MinimumRelaxAmplitude;

                        singlePeakStride.LengthInMs = (singlePeakStride.Samples.Count) * (1000 / Hz);
                        // Contact indexes are relative to Samples and come from the same-side
                        // hamstring channel; AbsoluteEndIndex must be set first, as above.
                        singlePeakStride.ContactPhaseIndexesInSamples = GetContactTime(singlePeakStride);

                        // Counts the gaps between entries. With [18, 19, 0, 1, 2, 3, 4, 5] at 40
                        // ms per sample it is 7 * 40 = 280 ms. The else branch below resets it to
                        // -1 for two or fewer entries.
                        singlePeakStride.ContactDuration = (singlePeakStride.ContactPhaseIndexesInSamples.Count - 1) * (1000 / Hz);

                        if (singlePeakStride.ContactPhaseIndexesInSamples.Count > 0)
                            singlePeakStride.ContactStartIndex = singlePeakStride.ContactPhaseIndexesInSamples[0];
                        // The last entry is the hamstring-derived offset from the stride start, so
                        // ContactEndIndex is usually smaller than ContactStartIndex.
                        if (singlePeakStride.ContactPhaseIndexesInSamples.Count > 2)
                            singlePeakStride.ContactEndIndex = singlePeakStride.ContactPhaseIndexesInSamples.Last();
                        else
                        {
                            singlePeakStride.ContactEndIndex = -1;
                            singlePeakStride.ContactDuration = -1.0;
                        }
                        singlePeakStride.IsValidStride = IsStrideValid(singlePeakStride);
                    }

                    // Invalid strides are kept as well, so counts and frequency figures include
                    // them.
                    channelStrides.Add(singlePeakStride);
                    runningCount++;
                    peakFound = false;
                    // This equals lastPeakFound, since the cursor did not move after the closing
                    // peak.
                    lastPeak = _posIndex; //last peak for a stride is set to the index of the new "first" peak
                    lastPeakFound = -1; //resets the last peak found
                }
                // If the inner loop stopped at the data end without a closing peak, that partial
                // stride is never added, so samples after the last peak are dropped.
                CheckPositionEOF(channelData);
                if (!_posAtEOF)
                {
                    MovePosFrwd(channelData); //resume the movement of position (without this the stride loop would be infinite)
                }
            }
            while (!_posAtEOF);
        }

        /// <summary>
        /// Rejects strides longer than 1200 ms or whose peak is below MinimumPeakAmplitude. At 25
        /// Hz, 30 samples (1200 ms) pass and 31 samples (1240 ms) fail. For quad strides the
        /// amplitude test cannot fail, because each ends on a sample that had to exceed
        /// MinimumPeakAmplitude.
        /// </summary>
        private bool IsStrideValid(Stride stride)
        {
            bool result = true;
            if (stride.LengthInMs > 1200)
                result = false;
            if (stride.PeakAmplitude < MinimumPeakAmplitude)
                result = false;
            return result;
        }

        /// <summary>
        /// A position is a peak when these all hold. Its value and both neighbours are inside the
        /// channel (-1 marks outside, so a real sample of -1 counts as outside). The value is at
        /// least each neighbour and strictly above MinimumPeakAmplitude. It lies more than 13
        /// samples past lastPeak, unless no peak was accepted yet. Finally, IsContactPhasePeak
        /// confirms it on the hamstring channel. Example: with lastPeak 100, index 114 is the first
        /// that can qualify.
        /// </summary>
        private bool CheckIfPositionIsPeak(int lastPeak, bool isOnePeakFound, string muscleName)
        {
            bool result = false;
            int minimalSampleGap = 13;
            /*Should rather not be changed, unless sample stream is changed.*/
            int minimumPeakAmplitude = MinimumPeakAmplitude;
            if (_posValue != -1)
            {
                if ((_posPrevValue != -1) && (_posNextValue != -1) 
                    && (_posValue >= _posNextValue) && (_posValue >= _posPrevValue) 
                    && (_posValue > minimumPeakAmplitude))
                {
                    if ((_posIndex > (lastPeak + minimalSampleGap)) || !isOnePeakFound) // if sample position is minimalSampleGap+lastPeak (this is required since peaks specified as channelData[_posIndex]>=channelData[_posIndex-1]&&channelData[_posIndex]>=channelData[_posIndex+1] often give more than one peak per "actual" peak in the data - therefore a gap between peaks is required, minimalSampleGap=13)
                    {
                        if (IsContactPhasePeak(_posIndex, muscleName))
                        {
                            result = true; //sets result as true, meaning that the peak has been found
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Looks at the five samples before pos on the same-side hamstring channel (3 for LQ, 4 for
        /// RQ) for any local maximum above the contact threshold. A single one is enough. Example:
        /// pos 50 checks indexes 45 to 49, each against its own neighbours, so hamstring index 50
        /// is read too.
        /// </summary>
        private bool IsContactPhasePeak(int pos, string muscleName)
        {
            bool result = false;
            List<int> candidateIndexes = new List<int>();

            int startPos = pos - 5; /*this may need to be adjusted - the 5 samples looked back in search for a 
        local maxima*/
            if (startPos < 1)
                startPos = 1;

            // A name containing neither 'LQ' nor 'RQ' finds no candidates and never confirms a
            // peak.
            if (muscleName.Contains("LQ"))
            {
                //i-=5 since on the left quad impulses from I.C. to T.O. there is usually no fluctuation/peak - 
                //we need to go back to be able to confirm that there is no fluctuation
            
                for (int i = startPos; i < pos; i++)
                {
                    if (_threeChannel[i] >= _threeChannel[i - 1] 
                        && _threeChannel[i] >= _threeChannel[i + 1]
                        && _threeChannel[i] > _globalThresholdForContactPointEvaluation)
                    {
                        candidateIndexes.Add(i);
                    }
                }
            }
            else if (muscleName.Contains("RQ"))
            {
                //continuation of the prevous method, posiitions for the right quad
                for (int i = startPos; i < pos; i++)
                {
                    if (_fourChannel[i] >= _fourChannel[i - 1] 
                        && _fourChannel[i] >= _fourChannel[i + 1] 
                        && _fourChannel[i] > _globalThresholdForContactPointEvaluation)
                    {
                        candidateIndexes.Add(i);
                    }
                }
            }

            if (candidateIndexes.Count >= 1)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Indexes are relative to the stride's Samples. When the hamstring search returns an end e
        /// &gt; 0, the list is the stride's last two positions followed by 0 through e. A 20-sample
        /// stride with e = 5 gives [18, 19, 0, 1, 2, 3, 4, 5]. e = 0 gives [0]. e = -1, or a stride
        /// of two or fewer samples, gives an empty list.
        /// </summary>
        private List<int> GetContactTime(Stride stride)
        {
            List<int> contactPhaseIndexes = new List<int>();

            try
            {

                if (stride.Samples.Count > 2)
                {
                    int resultEnd = -1; // This is the index (global) from beginning to last point of stride.

                    if (stride.MuscleName.Contains("LQ"))
                    {
                        // extract for left Q, and associate the corresponding muscle to the stride (i.e. Ham or Glute)
                        if (_threeChannel.Count > 0)
                        {
                            resultEnd = FindPeaksForStrideContactFromHamstrings(_threeChannel, stride);
                        }
                    }
                    else if (stride.MuscleName.Contains("RQ"))
                    {
                        // extract for right Q, and associate the corresponding muscle to the stride (i.e. Ham or Glute)
                        if (_fourChannel.Count > 0)
                        {
                            resultEnd = FindPeaksForStrideContactFromHamstrings(_fourChannel, stride);
                        }
                    }

                    if (resultEnd > 0)
                    {
                        contactPhaseIndexes.Add(stride.Samples.Count - 2);
                        contactPhaseIndexes.Add(stride.Samples.Count - 1);
                        /*first index is contact start, then passes from 0 to result will get 
                        relative index values (both within the stride). This is used both for
                        displaying it on the graph, as well as for calculating the GCT*/
                    }

                    for (int j = 0; j <= resultEnd; j++)
                    {
                        contactPhaseIndexes.Add(j);
                    }
                }
            }
            catch (Exception e)
            {
                string excecptionMsg = e.Message;
            }

            return contactPhaseIndexes;
        }

        /// <summary>
        /// Returns the offset from the stride start where hamstring activity drops after its first
        /// rise, or -1 when the stride's first samples show nothing above the threshold.
        /// </summary>
        private int FindPeaksForStrideContactFromHamstrings(List<int> channelData, Stride stride)
        {
            int result = -1;
            List<int> candidates = new List<int>();

            int absoluteStartIndex = stride.AbsoluteStartIndex;
            int absoluteEndIndex = stride.AbsoluteEndIndex;

            // The search window is the first half of the stride, capped at 11 samples. Example:
            // start 100 and end 130 give middle 115, which is capped to 111, so indexes 100 to 110
            // are checked.
            int middleIndex = (absoluteStartIndex + absoluteEndIndex) / 2;

            if (middleIndex - absoluteStartIndex > 10) // Caculate the weighting, not above 11 indexes for hams! 
            {
                middleIndex = absoluteStartIndex + 11;
            }

            for (int i = absoluteStartIndex; i < middleIndex; i++)
            {
                // Requiring Count > absoluteEndIndex also keeps i + 1 in range, since i stays
                // below middleIndex, which never passes the end index.
                if (channelData.Count > absoluteEndIndex &&
                    i > 0 &&
                    channelData[i] >= channelData[i - 1] &&
                    channelData[i] >= channelData[i + 1] &&
                    channelData[i] > _globalThresholdForContactPointEvaluation)
                {
                    // A local maximum is added only if it is higher than the previous candidate,
                    // so candidates rise and the last one is the highest.
                    if (candidates.Count > 0)
                    {
                        if (channelData[i] > channelData[candidates.Last()])
                        {
                            candidates.Add(i);
                        }
                    }
                    else
                    {
                        candidates.Add(i);
                    }
                }
            }

            if (candidates.Count > 0)
            {
                // The lowest of the four samples starting at the highest candidate marks the drop.
                // Example: a stride starting at 100 with candidate 105 and values 80, 60, 40, 55
                // gives lowest 40 at index 107, so the result is 7.
                int lowest = channelData.Skip(candidates.Max()).Take(4).Min();
                result = channelData.IndexOf(lowest, candidates.Max()) - absoluteStartIndex;
                if (result < 0)
                {
                    result = 0;
                }
            }
            else if (candidates.Count == 0)
            {
                // With no local maximum, the first six samples decide: if any exceeds the
                // threshold, the offset of their minimum is returned. Example: 30, 25, 20, 22, 27,
                // 29 from index 100 gives 2. An empty window makes Max throw, which GetContactTime
                // catches.
                if (channelData.Skip(absoluteStartIndex).Take(6).Max() > _globalThresholdForContactPointEvaluation)
                {
                    int lowest = channelData.Skip(absoluteStartIndex).Take(6).Min();
                    result = channelData.IndexOf(lowest,
                        absoluteStartIndex)
                        - absoluteStartIndex;
                    if (result < 0)
                    {
                        result = 0;
                    }
                }
                else
                {
                    result = -1; // this means no contact phase - that the person didn't touch the ground.
                }
            }
            return result;
        }

        
        /// <summary>
        /// Each valid stride is resampled to TimeNormalizationN values and stored both on the
        /// stride and in normalizedList. An invalid stride adds an empty list. A valid stride that
        /// runs past the data, or already has TimeNormalizationN or more samples, adds nothing and
        /// keeps an empty NormalizedSamples. normalizedList can therefore be shorter than the
        /// stride list.
        /// </summary>
        private void TimeNormalize(List<Stride> strides, List<int> data)
        {

            // Set when the stride's range runs past the end of the data; such a stride is skipped.
            bool breaker = false;
            for (int i = 0; i < strides.Count; i++)
            {
                if (strides[i].IsValidStride)
                {
                    breaker = false;
                    int passes = 0;
                    List<int> strideData = new List<int>();
                    // Reads LengthInSamples values from AbsoluteStartIndex; for copied hamstring
                    // and glute strides, that length is the quad stride's length.
                    for (int j = 0; j < strides[i].LengthInSamples; j++)
                    {
                        if (strides[i].AbsoluteStartIndex + passes < data.Count)
                        {
                            strideData.Add(data[strides[i].AbsoluteStartIndex + passes]);
                            passes++;
                        }
                        else
                        {
                            breaker = true;
                        }
                    }

                    if (!breaker)
                    {
                        // Only strides shorter than the target are stretched; fitDiff values are
                        // inserted among the fitted ones below.
                        if (strideData.Count < TimeNormalizationN)
                        {
                            double[] y = new double[strideData.Count]; //Graph - Y values
                            int fitDiff = TimeNormalizationN - strideData.Count;
                            int y1 = 0; //Graph - Y values
                            foreach (int item in strideData)
                            {
                                y[y1] = Convert.ToDouble(item);
                                y1++;
                            }
                            double[] x = new double[100];
                            for (int z = 0; z < 100; z++)
                            {
                                x[z] = z;
                            }
                            double[] x1 = new double[strideData.Count];
                            for (int n = 0; n < strideData.Count; n++)
                            {
                                x1[n] = n;
                            }
                            //define function for fitting

                            PolyFit pf = new PolyFit(x1, y, 10);
                            // The samples go through PolyFit with argument 10, are evaluated back
                            // at their own positions 0 to n-1, and are truncated to int by the
                            // cast.
                            List<int> fittedSamples = pf.Fit(x1).Select(p => (int)p).ToList();
                            // part is the number of values to insert per original sample. n = 80
                            // with target 100 gives 20 / 80 = 0.25, one insert after every fourth
                            // sample. n = 30 gives 70 / 30 = 2.33, two or three inserts per
                            // sample.
                            double part = Convert.ToDouble(fitDiff) / strideData.Count;
                            double psum = 0;
                            int index = 0;
                            for (int n = 0; n <= strideData.Count; n++)
                            {
                                // psum gathers part on each pass. index points at the next
                                // original value, shifted past any values already inserted.
                                if (psum < 1)
                                {
                                    psum += part;
                                    index++;
                                }
                                
                                while (psum >= 1)
                                {
                                    if (fittedSamples.Count >= index + 1)
                                    {
                                        // The step splits the gap to the next fitted value by
                                        // psum, and each insert moves from the previous value
                                        // toward it. With psum exactly 1, the insert equals the
                                        // next value: neighbours 50 and 40 give step 10 and insert
                                        // 40.
                                        int step = Convert.ToInt32((fittedSamples[index - 1] - fittedSamples[index]) / psum);
                                        while (psum >= 1)
                                        {
                                            fittedSamples.Insert(index, fittedSamples[index - 1] - step);
                                            index++;
                                            psum--;
                                        }
                                    }
                                    else
                                    {
                                        // Past the end of the fitted list nothing can be inserted,
                                        // so the pending amount is dropped and the padding below
                                        // fills the gap.
                                        psum--;
                                    }
                                }
                            }

                            // padding the remiaing samples if any by averaging
                            while (fittedSamples.Count < TimeNormalizationN)
                            {
                                // Each padding value is the average of the current last and first
                                // values. Example: first 20 and last 60 give 40, then (40 + 20) /
                                // 2 = 30.
                                fittedSamples.Add((fittedSamples.Last() + fittedSamples.First()) / 2);
                            }

                            normalizedList.Add(fittedSamples);
                            // The same list object goes into both places, so a change to one shows
                            // in the other.
                            strides[i].NormalizedSamples = fittedSamples;
                        }
                    }
                }
                else
                {
                    // Invalid strides still add an entry, an empty list, so they take a slot in
                    // normalizedList.
                    normalizedList.Add(new List<int>());
                    strides[i].NormalizedSamples = new List<int>();
                }
            }
        }

        private double GetStrideContactInformation(List<Stride> strides)
        {
            double result = 0;

            return result;
        }

        private void MovePosFrwd(List<int> channelData)
        /*A crucial method: it tells information about the position of a value in a stride (see 2 methods above)
        Argument: the data list.*/
        {
            // The end flag is raised once the index reaches Count - EndOffset; for example, 1000
            // samples with EndOffset 50 stop at 950. The value there is still loaded, but the
            // chopper's loop conditions end before examining it.
            _posIndex++; // Move forward a point
            if (_posIndex >= channelData.Count - EndOffset)
            {
                _posAtEOF = true;
            }

            if ((_posIndex >= 0) && (_posIndex < channelData.Count))
            {
                _posValue = channelData[_posIndex];
            }
            else
            {
                _posValue = -1;
            }

            // The bound <= Count lets a cursor one past the end still read index Count - 1 as its
            // previous value.
            if ((_posIndex > 0) && (_posIndex <= channelData.Count))
            {
                _posPrevValue = channelData[_posIndex - 1];
            }
            else
            {
                _posPrevValue = -1;
            }

            if (_posIndex < (channelData.Count - 1))
            {
                _posNextValue = channelData[_posIndex + 1];
            }
            else
            {
                _posNextValue = -1;
            }
        }

        private void MovePosBack()
        /*A crucial method: it tells information about the position of the value in a stride backwards, 
        same comment as above*/
        {
            _posIndex--; // Move back a point

            if (_posIndex >= 0)
            {
                _posValue = _oneChannel[_posIndex];
            }
            else
            {
                _posValue = -1;
            }

            if (_posIndex > 0)
            {
                _posPrevValue = _oneChannel[_posIndex - 1];
            }
            else
            {
                _posPrevValue = -1;
            }

            if (_posIndex < (_oneChannel.Count - 1))
            {
                _posNextValue = _oneChannel[_posIndex + 1];
            }
            else
            {
                _posNextValue = -1;
            }
            if (_posIndex < 0)
            {
                _posIndex = -1;
            }
        }

        private void CheckPositionEOF(List<int> channelData)
        {
            // Also treats index -1 as the end. It is called between strides so the outer chopping
            // loop stops once the cursor has reached the end bound.
            if (_posIndex >= channelData.Count - EndOffset || _posIndex == -1) // if the current index is bigger or eqaul the size of data list...
            {
                _posAtEOF = true; // ...its the end of file, meaning, there are no more data packets
            }
        }
    }
}

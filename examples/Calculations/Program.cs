// Usage: dotnet run --project examples/Calculations -- FILE
// FILE: one sample a row, six int channels separated by ';' (LQ;RQ;LH;RH;LG;RG), at 25 Hz.
using System;
using System.IO;
using System.Linq;
using CalculationBase.BalanceLibrary;
using CalculationBase.BasicLibrary;
using CalculationBase.SignalCyclicityLibrary;
using CalculationBase.X_UtilsLibrary;

// Only lines starting with a digit are kept, so blank lines, a header and any row beginning with a
// minus sign are skipped; every field of a kept line must parse as an int, so a trailing ';' or a
// text field makes int.Parse throw FormatException.
var rows = File.ReadLines(args[0])
    .Where(line => line.Length > 0 && char.IsDigit(line[0]))
    .Select(line => line.Split(';').Select(int.Parse).ToArray())
    .ToList();
Console.WriteLine("Rows: " + rows.Count);

int startOffset = 0, endOffset = 0;
var strider = new Strider();
// Zero start and end offsets; 25 is the sampling rate in Hz from the usage note.
strider.SetParameters(startOffset, endOffset, 25);
strider.SetData(rows);
Console.WriteLine("Strider: " + await strider.Start());
var strides = strider.GetAllStrideChannels();
Console.WriteLine("Strides LQ;RQ;LH;RH;LG;RG: " + string.Join(";", strides.Select(s => s.Count)));
Console.WriteLine("Strides found: " + strider.GetLastAnalysisCount());
Console.WriteLine("Frequency (good ms L, good % L, good ms R, good % R, bad L, bad R): "
    + string.Join("; ", strider.GetLastAnalysisFrequency()));

Console.WriteLine("\nActivation profile (below relax level):\n" + await new ActivationProfile().Calculate(strides));
Console.WriteLine("Gluteus activation:\n" + await new GluteusActivation().Calculate(strides));
var order = new ActivationOrder();
var timeline = order.CalculateActivationOrderSync(strides, order.AbsoluteRelaxValue);
Console.WriteLine("Activation order:\n" + timeline.Item1 + "\n" + timeline.Item2
    + "\nGlutes vs hams (ms) left;right: " + order.ResultTimingGlutVsHams.Item1 + ";" + order.ResultTimingGlutVsHams.Item2);

Console.WriteLine("\nDistribution %: " + string.Join("; ", new Distribution().GetDistribution(rows, true)));
Console.WriteLine("Left/right balance (left %): " + new LeftRightBalance().Calculate(rows, 1 | 4 | 16));
// Channels 0 and 2 are LQ and LH in the column order of the usage note; each value is rounded to
// one decimal place.
Console.WriteLine("Quads/hams balance left %: " + string.Join("; ", new MuscleGroupBalance().Calculate(0, 2, rows, true).Select(v => Math.Round(v, 1))));
// 25 is the sampling rate and 6 the channel count, as each row holds one sample of all six
// channels.
var load = new MuscleLoad().CalculateAvgMedMaxMinAsDictionaryWhereSamplesAreHorizontal(25, 6, rows);
Console.WriteLine("Muscle load: " + string.Join("; ", load.Select(pair => pair.Key + " " + pair.Value)));
var symmetry = new ResidualSymmetry();
// Channels 0 and 1 are LQ and RQ; the offset and weighted value are read from the same instance
// after the await.
double residual = await symmetry.CalculateAsync(rows, 0, 1);
Console.WriteLine("Residual symmetry LQ/RQ: residual " + Math.Round(residual, 2) + " at offset "
    + symmetry.IndexWhereSmallestResidualFound + ", weighted " + Math.Round(symmetry.weightedAverageSymmetry, 3));

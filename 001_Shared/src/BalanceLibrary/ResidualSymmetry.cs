using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalculationBase.BalanceLibrary
{
	public class ResidualSymmetry
	{
		public double[]? ResidualSymmetriesWithAllOffsets;
		public int OffsetCount = 50;
		public int IndexWhereSmallestResidualFound = -1;
		public double weightedAverageSymmetry = -1;

		// Ist sowohl für einen einzelnen als auch für mehrere horizontale Samples-Arrays im 
		// Array data verwendbar. Die erwarteten eingehenden Samples sind in beiden Fällen 
		// jedoch immer vertikal organisiert (also ch1Samples[500] und ch2Samples[500]). 
		public async Task<double> CalculateAsync(List<int[]> data, int ch1, int ch2)
		{
			List<int[]> verticalData = new();
			// Transposes rows into one array per channel, so verticalData[channel][row] holds the
			// value.
			foreach (var column in data[0])
			{
				verticalData.Add(new int[data.Count]);
			}

			int i = 0;
			foreach (var vertArr in data)
			{
				for (int j = 0; j < vertArr.Length; j++)
				{
					verticalData[j][i] = vertArr[j];
				}
				i++;
			}

			var result = -1.0;
			await Task.Run(() =>
			{
				result = this.Calculate(verticalData[ch1], verticalData[ch2]);
			});
			return result;
		}

		public double Calculate(int[] channel1, int[] channel2)
		{
			double residual = 0.0;
			double smallestResidual = double.MaxValue;
			int length = channel1.Length;

			// The array is reallocated on every call. When length <= OffsetCount it stays all
			// zero, smallestResidual is returned as double.MaxValue, and
			// IndexWhereSmallestResidualFound keeps its earlier value.
			ResidualSymmetriesWithAllOffsets = new double[OffsetCount];
			if (length > OffsetCount) // verhindert eine Exception, 0 OffsetCount ist gestattet
			{
				// x ist der Index der aktuellen Berechnung (x ist zu Anfang 0, wird bei jedem weiteren 
				// Durchlauf um 1 erhöht und zieht die Sample-Anzahl angefangen mit Index 50 mit jedem 
				// Loopdurchlauf einen Index weiter zurück in ch2

				for (int x = 0; x < OffsetCount; x++)
				{
					residual = 0.0;
					// Starting at OffsetCount keeps i - x at 1 or more. With OffsetCount 50 and x
					// 49, channel2 is first read at index 1.
					for (int i = OffsetCount; i < length; i++)
					{
						residual += Math.Abs(channel1[i] - channel2[i - x]);
					}

					// The divisor is the full length, although only length - OffsetCount samples
					// were summed.
					residual /= length;
					
					if (residual < smallestResidual)
					{
						smallestResidual = residual;
						IndexWhereSmallestResidualFound = x;
						// Only updated on a new minimum: the residual relative to the mean level
						// of both channels.
						weightedAverageSymmetry = (smallestResidual / ((channel1.Average() + channel2.Average()) / 2));
					}

					ResidualSymmetriesWithAllOffsets[x] = Math.Round(residual);
				}
			}

			PutSamplesFromResultToList(IndexWhereSmallestResidualFound, channel1, channel2);
			return smallestResidual;
		}

		// Die erwarteten eingehenden Samples sind horizontal organisiert (also ch1Samples[0] und ch2Samples[0])
		public int[]? Channel1SyncedSamplesOfResult;
		public int[]? Channel2SyncedSamplesOfResult;
		private void PutSamplesFromResultToList(int indexWhereSmallestResidualFound, int[] channel1, int[] channel2)
		{
			Channel1SyncedSamplesOfResult = new int[channel1.Length];
			Channel2SyncedSamplesOfResult = new int[channel2.Length];
			// Drops the first OffsetCount samples and shifts channel2 back by the best offset. The
			// last OffsetCount entries of both result arrays stay zero.
			for (int i = 0; i < channel1.Length - OffsetCount; i++)
			{
				Channel1SyncedSamplesOfResult[i] = channel1[i + OffsetCount];
				Channel2SyncedSamplesOfResult[i] = channel2[i + OffsetCount - indexWhereSmallestResidualFound];
			}
		}

	}
}

/*
 * Internal contract exposing four readable and settable balance results: index, distribution,
 * left-right and muscle-group balance.
 */
using CalculationBase.BalanceLibrary;

namespace CalculationBase.X_Interfaces
{
	internal interface IBalance
	{

		BalanceIndex BalanceIndex { get; set; }
		Distribution Distribution { get; set; }
		LeftRightBalance LeftRightBalance { get; set; }
		MuscleGroupBalance MuscleGroupBalance { get; set; }
	}
}

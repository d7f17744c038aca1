/*
 * Contract for a parameterless calculation that returns a single double result.
 */
namespace CalculationBase.X_Interfaces
{
	public interface ICalculationBase
	{
		double Calculate();
	}
}

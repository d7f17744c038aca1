/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
namespace CalculationBase.BalanceLibrary
{
    public class BalanceIndex
    {
        public BalanceIndex()
        {

        }
    }
}

/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
namespace CalculationBase.SignalCyclicityLibrary
{
    public class CadenceV2
    {
        public CadenceV2()
        {

        }
    }
}

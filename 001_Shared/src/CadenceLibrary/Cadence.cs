/*
 * Declares an internal class holding only an empty parameterless constructor.
 */
namespace CalculationBase.CadenceLibrary
{
    class Cadence
    {
        public Cadence()
        {

        }
    }
}

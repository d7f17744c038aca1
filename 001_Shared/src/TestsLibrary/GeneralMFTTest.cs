/*
 * Declares an empty type with only a parameterless constructor and no members.
 */
namespace CalculationBase.TestsLibrary
{
    public class GeneralMFTTest
    {
        public GeneralMFTTest()
        {
        }
    }
}

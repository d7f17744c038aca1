/*
 * Declares an empty type with only a parameterless constructor and no members.
 */
namespace CalculationBase.WarmupLibrary
{
    public class MuscleReadiness
    {
        public MuscleReadiness()
        {
        }
    }
}

/*
 * Declares a class whose only member is an empty parameterless constructor.
 */
namespace CalculationBase.RelaxationLibrary
{
    public class MuscleRelaxation
    {
        public MuscleRelaxation()
        {
        
        }
    }
}

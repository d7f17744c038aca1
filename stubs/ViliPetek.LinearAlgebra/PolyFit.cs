// Stand-in for ViliPetek.LinearAlgebra.PolyFit, outside code that no registry serves:
// the same calls, handed on to MathNet.Numerics (least-squares polynomial fit, then evaluation).
using System.Linq;
using MathNet.Numerics;

namespace ViliPetek.LinearAlgebra
{
    public class PolyFit
    {
        double[] _coefficients;

        public PolyFit(double[] x, double[] y, int order)
        {
            _coefficients = MathNet.Numerics.Fit.Polynomial(x, y, order);
        }

        public double[] Fit(double[] x)
        {
            return x.Select(value => Polynomial.Evaluate(value, _coefficients)).ToArray();
        }
    }
}

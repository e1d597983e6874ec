// Stand-in for Accord.NET's Accord.DoubleRange (Accord is not served here).
namespace Accord
{
    public struct DoubleRange
    {
        public double Min { get; set; }
        public double Max { get; set; }

        public DoubleRange(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }
}

// Stand-in for Meta.Numerics' UncertainValue (Meta.Numerics is not served here): only Value is read.
namespace Meta.Numerics
{
    public struct UncertainValue
    {
        public double Value { get; }

        public UncertainValue(double value)
        {
            Value = value;
        }
    }
}

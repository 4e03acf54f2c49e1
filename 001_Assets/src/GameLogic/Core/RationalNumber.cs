/*
 * Holds a fraction as two ints and orders fractions by cross-multiplying, so 4/3 against 16/9
 * compares 36 with 48 and gives less.
 */
using Utils;

namespace GameLogic
{
    public struct RationalNumber: ICompare<RationalNumber>
    {
        public readonly int Numerator;
        public readonly int Denominator;

        public RationalNumber(int numerator, int denominator)
        {
            Numerator = numerator;
            Denominator = denominator;
        }

        public CompareResult Compare(RationalNumber other)
        {
            return CompareHelper.CompareInt(Numerator * other.Denominator, other.Numerator * Denominator);
        }
    }
}

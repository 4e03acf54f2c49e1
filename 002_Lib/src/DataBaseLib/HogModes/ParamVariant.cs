/*
 * Variant counts with explicit values 1 to 4, Single through Quad.
 */
namespace DataBaseLib
{
    public enum ParamVariant
    {
        Single = 1,
        Pair = 2,
        Triple = 3,
        Quad = 4
    }
}

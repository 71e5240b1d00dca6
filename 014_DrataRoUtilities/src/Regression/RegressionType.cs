/*
 * Names three regression curve shapes: linear, logarithmic and power.
 */
namespace DrataRo.Utilities.Regression
{
    public enum RegressionType
    {
        Linear, Logarithmic, Power
    }
}

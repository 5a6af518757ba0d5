/// <summary>
/// Names one of the three coordinate axes, x, y or z.
/// </summary>
public enum Axis
{
    x,
    y,
    z
}

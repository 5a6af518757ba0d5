/// <summary>
/// Names one of the three coordinate planes spanned by two axes.
/// </summary>
public enum AxisPlane
{
    xy,
    xz,
    yz
}

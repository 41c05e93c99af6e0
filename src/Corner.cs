/// <summary>
/// Four corners: top left, top right, bottom left and bottom right.
/// </summary>
public enum Corner
{
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
}

/// <summary>
/// Layout of a hexagonal grid: rows staggered horizontally, or columns staggered vertically.
/// </summary>
public enum HexaType
{
    Horizonal,
    Vertical
}

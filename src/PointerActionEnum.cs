/// <summary>
/// Lists six pointer actions, numbered from Appear at zero to Disappear.
/// </summary>
public enum PointerActionEnum
{
    Appear = 0,
    MoveTo = 1,
    Click = 2,
    MouseDown = 3,
    MouseUp = 4,
    Disappear = 5
}

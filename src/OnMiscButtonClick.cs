/// <summary>
/// Three button click outcomes: Deactive, Uninteractable and AnimOut, numbered zero up.
/// </summary>
public enum OnMiscButtonClick
{
    Deactive = 0,
    Uninteractable = 1,
    AnimOut = 2
}

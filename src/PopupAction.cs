/// <summary>
/// Two popup actions, Show at zero and Hide at one.
/// </summary>
public enum PopupAction
{
    Show = 0,
    Hide = 1
}

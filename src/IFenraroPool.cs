/// <summary>
/// Declares a pool contract that takes back a FenraroPoolItemView through Return.
/// </summary>
public interface IFenraroPool
{
    void Return(FenraroPoolItemView item);
}

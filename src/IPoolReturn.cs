/// <summary>
/// Declares one parameterless Return method for implementing types to provide.
/// </summary>
public interface IPoolReturn
{
    void Return();
}

/*
 * A pooled view: Return deactivates it and hands it back to the pool that InitPool set, if there
 * is one; ResetItem is an empty hook for subclasses.
 */
using ObvoTra;

public class FenraroPoolItemView : FenraroReactiveView
{
    public IFenraroPool Pool;

    public virtual void InitPool(IFenraroPool pool)
    {
        Pool = pool;
    }

    public virtual void Return()
    {
        Deactive();
        if (Pool != null)
        {
            Pool.Return(this);
        }
    }

    public virtual void ResetItem()
    {
    }
}

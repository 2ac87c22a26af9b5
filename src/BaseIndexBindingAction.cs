/*
 * Abstract receiver that BaseIndexBinding.OnChanged calls with each integer value.
 */
using ObvoTra.Kernel;
using UnityEngine;

public abstract class BaseIndexBindingAction : FenraroComponent
{
    public abstract void OnChanged(int index);

}

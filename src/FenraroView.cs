/*
 * Empty view type adding nothing to FenraroComponent.
 */
using ObvoTra.Kernel;
using UnityEngine;

public class FenraroView : FenraroComponent
{
}

/*
 * Declares an empty abstract view type as a shared base for skill views.
 */
using ObvoTra.Kernel;
using UnityEngine;

public abstract class BaseGameSkill : FenraroView
{
}

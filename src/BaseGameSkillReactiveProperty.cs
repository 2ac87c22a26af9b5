/*
 * A serializable, non-generic reactive property of BaseGameSkill, usable as a Unity serialized
 * field.
 */
using System;
using UniRx;

[Serializable]
public class BaseGameSkillReactiveProperty : ReactiveProperty<BaseGameSkill>
{
    public BaseGameSkillReactiveProperty()
    { }

    public BaseGameSkillReactiveProperty(BaseGameSkill initialValue) : base(initialValue)
    { }
}

/// <summary>
/// Lists ten character states, from Idle at zero to Skill2.
/// </summary>
public enum CharacterState
{
    Idle = 0,
    Walk = 1,
    Attack = 2,
    HitTaken = 3,
    Die = 4,
    Block = 5,
    SpellCasting = 6,
    Win = 7,
    Skill1 = 8,
    Skill2 = 9
}

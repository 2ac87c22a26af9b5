/// <summary>
/// Lists sound cues with fixed numbers from None at zero to OpenBox at 45. Each value is explicit,
/// so a number stays tied to its name even if members are reordered; the cues fall into button,
/// popup, item, board, game, timer, combo, skill, special, star and box groups.
/// </summary>
public enum SoundEnum
{
    None = 0,
    ButtonClick = 1,
    PopupShow = 2,
    PopupHide = 3,
    ItemAppear = 4,
    ItemHit = 5,
    ItemSelect = 6,
    ItemPickUp = 7,
    ItemMove = 8,
    ItemMoveFail = 9,
    ItemPlace = 10,
    ItemBurst = 11,
    ItemEliminate = 12,
    ItemMatch = 13,
    ItemLevelUp = 14,
    BoardStart = 15,
    BoardClear = 16,
    BoardFail = 17,
    BoardReload = 18,
    GameStart = 19,
    GameClear = 20,
    GameFinish = 21,
    GameWin = 22,
    GameLose = 23,
    GameOver = 24,
    GameWinAddStar = 25,
    GameNewBest = 26,
    TimeTick = 27,
    TimeWarn = 28,
    FxCombo = 29,
    FxComboX2 = 30,
    FxComboX3 = 31,
    FxComboX4 = 32,
    FxComboX5 = 33,
    FxComboX6 = 34,
    Skill0 = 35,
    Skill1 = 36,
    Skill2 = 37,
    CreateSpecial = 38,
    SpecialBomb = 39,
    SpecialRainbow = 40,
    AddStar1 = 41,
    AddStar2 = 42,
    AddStar3 = 43,
    StarCollect = 44,
    OpenBox = 45

}

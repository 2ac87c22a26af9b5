/*
 * Turns a button click into a screen request. When Register runs, it adds a click listener that
 * publishes a RequestScreenCommand whose RequestScreenType matches the chosen Screen value. Screen
 * is read at click time, so changing it later changes the target without registering again.
 */
using ObvoTra.Kernel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ScreenChangeButton : FenraroComponent
{
    public enum ScreenEnum
    {
        Menu,
        Instruction,
        CategoryGroup,
        Category,
        Level,
        GamePlay,
        Calendar,
    }

    public ScreenEnum Screen;

    protected override void Register()
    {
        base.Register();

        var button = GetComponent<Button>();
        button.onClick.AddListener(delegate
        {
            // Mapping: Menu goes to MenuScreen, Category to CategorySelectScreen, Level to
            // LevelSelectScreen, GamePlay to PlayScreen and Calendar to CalendarScreen. The checks
            // are separate ifs, but Screen can match only one of them.
            if (Screen == ScreenEnum.Menu)
            {
                Publish(new RequestScreenCommand
                {
                    RequestScreenType = typeof(MenuScreen)
                });
            }

            if (Screen == ScreenEnum.Category)
            {
                Publish(new RequestScreenCommand
                {
                    RequestScreenType = typeof(CategorySelectScreen)
                });
            }

            if (Screen == ScreenEnum.Level)
            {
                Publish(new RequestScreenCommand
                {
                    RequestScreenType = typeof(LevelSelectScreen)
                });
            }

            if (Screen == ScreenEnum.GamePlay)
            {
                Publish(new RequestScreenCommand
                {
                    RequestScreenType = typeof(PlayScreen)
                });
            }
            if (Screen == ScreenEnum.Calendar)
            {
                Publish(new RequestScreenCommand
                {
                    RequestScreenType = typeof(CalendarScreen)
                });
            }
        });
    }
}

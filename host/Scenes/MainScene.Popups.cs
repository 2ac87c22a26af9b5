// Host (engine's part): MainScene's popup canvas: PopupManager's PopupUI, its UI block and a PopupItem with
// its animator for every popup the game opens, with their buttons and labels.
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes.SceneBuilder;

namespace Host.Scenes
{
    internal static partial class MainScene
    {
        /// <summary>
        /// Fills the popup canvas through the scene's _game and _popups, so both must already hold
        /// their objects when this runs; every popup is built under PopupContainer.
        /// </summary>
        static void BuildPopups(GameObject canvas)
        {
            var game = _game;
            var popups = _popups;
            // PopupManager gets the canvas itself as its PopupUI, which is the parent of the
            // block, the outside-tap button and the container alike.
            popups.PopupUI = canvas;
            // Behind the open popup: covers the screens while a popup shows.
            popups.UIBlock = Image("UIBlock", canvas.transform, new Color(0, 0, 0, 0.6f), true, true, false).gameObject;
            // Kept switched off in the scene: a tap outside would close even the Win and Pause popups.
            popups.BtnClickOutsideToClose = Button("BtnCloseOutside", canvas.transform, null, false);
            var container = UiObj("PopupContainer", canvas.transform, true).transform;
            popups.PopupContainer = container;

            // Popup returns the new popup's transform, so the buttons that follow are built inside
            // it; with closeButton false, Pause gets no BtnClose and carries only its Resume,
            // Replay and Levels buttons.
            var pause = Popup(container, "PopupPause", PopupEnum.Pause, "Paused", false);
            Button("BtnResume", pause, game.GameRoot_Resume);
            Button("BtnReplay", pause, game.GameRoot_Replay);
            ScreenButton("BtnLevels", pause, ScreenChangeButton.ScreenEnum.Level);

            // A null title skips the shared TxtTitle, so the Win popup's heading is TxtWinTitle
            // instead, kept in game.WinTitle.
            var win = Popup(container, "PopupWin", PopupEnum.Win, null, false);
            game.WinTitle = Label("TxtWinTitle", win, "AWESOME!");
            // The stars label is set to fill from the Stars property of a GameWinResult event
            // through its DisplayFormat, so Stars 3 would read "Stars: 3".
            var stars = Label("TxtStars", win).gameObject.AddComponent<TextUpdateOnEventComponent>();
            stars.EventName = "GameWinResult";
            stars.UpdateFrom = UpdateFrom.EventProperty;
            stars.PropertyName = "Stars";
            stars.DisplayFormat = "Stars: {0}";
            Button("BtnNext", win, game.GameRoot_Next);
            Button("BtnReplay", win, game.GameRoot_Replay);

            // The message label is kept on PopupManager as UnlockPopupText, and this popup also
            // gets its own close button.
            var unlock = Popup(container, "PopupUnlock", PopupEnum.Unlock, "Locked", true);
            popups.UnlockPopupText = Label("TxtUnlockMessage", unlock, "Finish the previous pack to unlock this one");

            var gift = Popup(container, "PopupDailyGift", PopupEnum.DailyGift, "Daily Gift", false);
            Label("TxtGift", gift, "+3 hints");
            Button("BtnClaim", gift, game.ClaimGift);

            var rate = Popup(container, "PopupRateUs", PopupEnum.RateUs, "Enjoying One Line?", false);
            Label("TxtRateUs", rate, "Please rate us!");
            Button("BtnRate", rate).gameObject.AddComponent<RateUsButton>();
            // With closeButton false no BtnClose exists here, so BtnLater becomes the popup's
            // Close in its place.
            rate.GetComponent<PopupItem>().Close = Button("BtnLater", rate);
            Button("BtnNever", rate, game.StopShowingRateUs);

            var tutorial = Popup(container, "PopupTutorial", PopupEnum.Tutorial, "One-way line", true);
            Label("TxtTutorial", tutorial, "An arrow line can only be drawn the way it points");

            var settings = Popup(container, "PopupSettings", PopupEnum.Settings, "Settings", true);
            // Each toggle gets its on and off labels, and both are built as children of its own
            // button.
            var sound = Button("BtnSound", settings).gameObject.AddComponent<ToggleSound>();
            sound.OnObjects = new System.Collections.Generic.List<GameObject> {Label("TxtSoundOn", sound.transform, "Sound: on").gameObject};
            sound.OffObjects = new System.Collections.Generic.List<GameObject> {Label("TxtSoundOff", sound.transform, "Sound: off").gameObject};
            var music = Button("BtnMusic", settings).gameObject.AddComponent<ToggleMusic>();
            music.OnObjects = new System.Collections.Generic.List<GameObject> {Label("TxtMusicOn", music.transform, "Music: on").gameObject};
            music.OffObjects = new System.Collections.Generic.List<GameObject> {Label("TxtMusicOff", music.transform, "Music: off").gameObject};
            // This is a second BtnRate, like the one in PopupRateUs; GameHost.Click counts only
            // active buttons of a name, so its K picks among whichever are active at the time.
            Button("BtnRate", settings).gameObject.AddComponent<RateUsButton>();
            Button("BtnMoreGames", settings).gameObject.AddComponent<MoreGameButton>();
            Button("BtnPrivacy", settings).gameObject.AddComponent<PrivacyButton>().Url = "http://studio.example/privacy.html";
            var terms = Button("BtnTerms", settings).gameObject.AddComponent<OpenRemoteSettingURL>();
            terms.Key = "terms_url";
            terms.DefaultURL = "http://studio.example/terms.html";
        }

        /// <summary>A popup: PopupItem (with its CanvasGroup) and its animator on one object, a panel and a title.</summary>
        static Transform Popup(Transform container, string name, PopupEnum popupEnum, string title, bool closeButton)
        {
            var go = UiObj(name, container, Vector2.zero, new Vector2(900, 1000));
            var item = go.AddComponent<PopupItem>();
            item.Popup = popupEnum;
            PopupAnimator(go);
            // The panel is added before the title and buttons, so it is the earliest child and
            // draws beneath them.
            Image("Panel", go.transform, new Color(0.95f, 0.95f, 0.95f), true);
            if (title != null)
            {
                Label("TxtTitle", go.transform, title);
            }
            if (closeButton)
            {
                // Close is set only here, or by the caller afterwards as for PopupRateUs;
                // otherwise it stays unset.
                item.Close = Button("BtnClose", go.transform);
            }
            return go.transform;
        }
    }
}

/*
 * Builds view-binding components by hand on a fresh stage and checks what they show as the
 * reactive properties of one ScoreView, or published events, change. Add sets a component's fields
 * right after adding it, and most tests switch the objects on only afterwards. Stage.Wait lets
 * frame-driven work such as tweens, delays and destruction run. The ScoreView holds the shared
 * state: the bindings read Level, Progress, Daily and Best by name, and its Publish and OnEvent
 * carry the events. DailyButton records every Trigger call, so a test can see when a toggle
 * stopped following its view.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class BindingTests
{
    /// <summary>
    /// The bindings find these fields by the strings given in PropertyName, so a renamed field
    /// breaks those lookups.
    /// </summary>
    public class ScoreView : FenraroView
    {
        public IntReactiveProperty Level = new IntReactiveProperty();
        public FloatReactiveProperty Progress = new FloatReactiveProperty();
        public BoolReactiveProperty Daily = new BoolReactiveProperty();
        public LongReactiveProperty Best = new LongReactiveProperty();
    }

    public class DailyButton : ToggleButton
    {
        /// <summary>
        /// One entry per Trigger call, in call order, holding the state it was given.
        /// </summary>
        public List<bool> Triggered = new List<bool>();

        protected override void Trigger(bool isOn)
        {
            Triggered.Add(isOn);
        }
    }

    /// <summary>
    /// Adds a component of type T, lets the caller set its fields in one lambda, and returns it so
    /// the test can keep a reference.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> set) where T : Component
    {
        var component = go.AddComponent<T>();
        set(component);
        return component;
    }

    /// <summary>
    /// A named object holding a Text, the target the text bindings write to.
    /// </summary>
    static Text Label(string name)
    {
        return Stage.Obj(name, true).AddComponent<Text>();
    }

    [Fact]
    public void BindingsShowTheirViewFieldsAndFollowEveryChange()
    {
        Stage.Fresh();
        var view = new GameObject("View").AddComponent<ScoreView>();
        var level = Label("TxtLevel");
        // NumberAdd is added before formatting: Level 0 shows as "Level 1", and Level 2 as "Level
        // 3".
        Add<GenericTextBindingComponent>(level.gameObject, x => { x.View = view; x.PropertyName = "Level"; x.DisplayFormat = "Level {0}"; x.NumberAdd = 1; });
        var progress = Label("TxtProgress");
        // ToStringFormat "0%" formats the float before DisplayFormat wraps it: 0.5 becomes "50%",
        // giving "Loading 50%".
        Add<GenericTextBindingComponent>(progress.gameObject, x => { x.View = view; x.PropertyName = "Progress"; x.DisplayFormat = "Loading {0}"; x.ToStringFormat = "0%"; });
        var bar = Stage.Obj("ImgBar", true).AddComponent<Image>();
        bar.rectTransform.sizeDelta = new Vector2(0, 40);
        Add<ImageFillBinding>(bar.gameObject, x => { x.View = view; x.PropertyName = "Progress"; });
        // The width follows Progress times FullWidth and the height stays: 0.5 × 600 gives 300 by
        // 40.
        Add<ImageResizeBinding>(bar.gameObject, x => { x.View = view; x.PropertyName = "Progress"; x.FullWidth = 600; });
        // The daily title shows on a daily level from level 3 on, the pack name otherwise.
        var header = Stage.Obj("Header", true);
        var daily = Stage.Obj("TxtDaily", true).AddComponent<ToggleBindingSetActive>();
        var pack = Stage.Obj("TxtPack", true).AddComponent<ToggleBindingSetActive>();
        // Reverse inverts the outcome for this object, so in every assert below one title is
        // active and the other is not.
        pack.Reverse = true;
        Add<ViewPropertyToggleBinding>(header, x =>
        {
            // Both entries must hold for the trigger to turn on: Daily true and Level at least 2.
            x.Bindings = new List<ViewPropertyToggle>
            {
                new ViewPropertyToggle {View = view, PropertyName = "Daily", Conditon = MyEnumCondition.True},
                new ViewPropertyToggle {View = view, PropertyName = "Level", Conditon = MyEnumCondition.GreaterOrEqual, ConditionValue = 2}
            };
            x.Triggers = new List<BaseToggleBindingAction> {daily, pack};
        });
        // Conditon True passes Daily's state to Trigger: false at start, true once Daily is set.
        var button = Add<DailyButton>(Stage.Obj("BtnDaily", true), x => { x.View = view; x.PropertyName = "Daily"; x.Conditon = MyEnumCondition.True; });
        var colors = Add<IndexBindingColorChange>(bar.gameObject, x => { x.Colors = new[] {Color.red, Color.green}; x.TargetImages = new[] {bar}; });
        // Level is used as an index into Colors: 0 picks red and 1 picks green.
        Add<ViewPropertyIndexBinding>(bar.gameObject, x => { x.View = view; x.PropertyName = "Level"; x.Triggers = new List<BaseIndexBindingAction> {colors}; });
        // The objects are switched on only after every field is set, so each binding starts with
        // its view and property name in place.
        foreach (var go in new[] {level.gameObject, progress.gameObject, bar.gameObject, header, daily.gameObject, pack.gameObject, button.gameObject})
        {
            go.SetActive(true);
        }
        // A short wait lets the bindings start and push the initial values that the next asserts
        // read.
        Stage.Wait(0.05f);

        Assert.Equal("Level 1", level.text);
        Assert.Equal("Loading 0%", progress.text);
        Assert.True(!daily.gameObject.activeSelf && pack.gameObject.activeSelf);
        Assert.Equal(Color.red, bar.color);

        // No wait follows these sets; the asserts right after show the bindings have already
        // updated.
        view.Progress.Value = 0.5f;
        view.Level.Value = 2;
        view.Daily.Value = true;
        Assert.Equal("Level 3", level.text);
        Assert.Equal("Loading 50%", progress.text);
        Assert.Equal(0.5f, bar.fillAmount);
        Assert.True(bar.rectTransform.sizeDelta == new Vector2(300, 40));
        Assert.True(daily.gameObject.activeSelf && !pack.gameObject.activeSelf);
        // Level 1 fails the GreaterOrEqual 2 entry, so the titles switch back while Daily is still
        // true.
        view.Level.Value = 1;
        Assert.True(!daily.gameObject.activeSelf && pack.gameObject.activeSelf);
        Assert.Equal(Color.green, bar.color);

        // A destroyed binding no longer follows the view.
        UnityEngine.Object.Destroy(button);
        Stage.Wait(0.05f);
        view.Daily.Value = false;
        // The two entries come from the start and from Daily becoming true; the false set after
        // destruction adds none.
        Assert.Equal(new[] {false, true}, button.Triggered);
    }

    [Fact]
    public void OnEventComponentsResolveTheirEventByNameAndShowItsFields()
    {
        Stage.Fresh();
        var view = new GameObject("View").AddComponent<ScoreView>();
        view.Level.Value = 7;
        // Larger than int.MaxValue, so the record text checks that a long is shown in full.
        view.Best.Value = 12345678901;
        var fired = new List<string>();
        // An unknown event name is only logged; the components after it still get their events.
        Add<TextBindingOnEventComponent>(Label("TxtWon").gameObject, x => { x.EventName = "GameWon"; x.PropertyName = "Stars"; });
        var stars = Label("TxtStars");
        // EventProperty reads Stars from the published event itself; the ViewProperty components
        // below read the named field of View instead.
        Add<TextUpdateOnEventComponent>(stars.gameObject, x => { x.EventName = "GameWinResult"; x.UpdateFrom = UpdateFrom.EventProperty; x.PropertyName = "Stars"; x.DisplayFormat = "Stars: {0}"; });
        var best = Label("TxtBest");
        Add<TextUpdateOnEventComponent>(best.gameObject, x => { x.EventName = "GameWinResult"; x.UpdateFrom = UpdateFrom.ViewProperty; x.View = view; x.PropertyName = "Level"; x.UpdateOnStart = true; });
        var record = Label("TxtRecord");
        Add<TextUpdateOnEventComponent>(record.gameObject, x => { x.EventName = "GameWinResult"; x.UpdateFrom = UpdateFrom.ViewProperty; x.View = view; x.PropertyName = "Best"; x.UpdateOnStart = true; });
        var screenRecord = Label("TxtScreenRecord");
        Add<TextUpdateOnScreenChange>(screenRecord.gameObject, x => { x.EventName = "GameWinResult"; x.UpdateFrom = UpdateFrom.ViewProperty; x.View = view; x.PropertyName = "Best"; x.UpdateOnStart = true; x.DisplayFormat = "Best {0}"; });
        var screen = Label("TxtScreen");
        // A dotted PropertyName walks nested members: the event's ScreenType, then its Name,
        // giving "MenuScreen".
        Add<TextUpdateOnScreenChange>(screen.gameObject, x => { x.EventName = "ScreenTransitionProgressStatus"; x.UpdateFrom = UpdateFrom.EventProperty; x.PropertyName = "ScreenType.Name"; });
        var level = Label("TxtLevelId");
        // LevelId 4 plus NumberAdd 1 in "#{0}" shows "#5".
        Add<TextBindingOnEventComponent>(level.gameObject, x => { x.EventName = "GameWinResult"; x.PropertyName = "LevelId"; x.DisplayFormat = "#{0}"; x.NumberAdd = 1; });
        var score = Label("TxtScore");
        Add<TweenValueText>(score.gameObject, x => x.EventName = "TweenValueTextUpdate");
        // Two triggers on one object listen to the same event; the second waits Delay seconds
        // before invoking.
        var trigger = Stage.Obj("Confetti");
        Add<FunctionTriggerOnEvent>(trigger, x => { x.EventName = "GameWinResult"; x.Action = new UnityEvent(); x.Action.AddListener(() => fired.Add("now")); });
        Add<FunctionTriggerOnEvent>(trigger, x => { x.EventName = "GameWinResult"; x.Delay = 0.5f; x.Action = new UnityEvent(); x.Action.AddListener(() => fired.Add("later")); });
        // The manager subscribes them all, those on objects still switched off too.
        new GameObject("OnEventActiveManager").AddComponent<OnEventActiveManager>();
        // No event has been published yet, so UpdateOnStart alone filled these texts once the
        // manager existed.
        Assert.Equal("7", best.text);
        Assert.Equal("12345678901", record.text);
        Assert.Equal("Best 12345678901", screenRecord.text);

        view.Publish(new GameWinResult {LevelId = 4, Stars = 2});
        view.Publish(new ScreenTransitionProgressStatus(typeof(MenuScreen), ScreenStatus.StartLoad));
        view.Publish(new TweenValueTextUpdate {Key = "Score", Action = TextChangeAction.Add, Value = 95});
        Assert.Equal("Stars: 2", stars.text);
        Assert.Equal("#5", level.text);
        Assert.Equal("MenuScreen", screen.text);
        // Right after publishing, only the undelayed trigger has fired.
        Assert.Equal(new[] {"now"}, fired);
        Stage.Wait(0.2f);
        // Mid-tween the number counts up from 0 toward 95, so 0.2 s in it lies strictly between.
        Assert.InRange(int.Parse(score.text), 1, 94);
        Stage.Wait(1f);
        // The final value is padded to four digits: 95 shows as "0095".
        Assert.Equal("0095", score.text);
        // The delayed trigger fired 0.5 s after the event, within the waits above.
        Assert.Equal(new[] {"now", "later"}, fired);

        // A negative Add counts down; a Set stops a running DoTweenTo.
        view.Publish(new TweenValueTextUpdate {Key = "Score", Action = TextChangeAction.Add, Value = -45});
        Stage.Wait(1f);
        Assert.Equal("0050", score.text);
        view.Publish(new TweenValueTextUpdate {Key = "Score", Action = TextChangeAction.DoTweenTo, Value = 200, Duration = 1f});
        Stage.Wait(0.2f);
        view.Publish(new TweenValueTextUpdate {Key = "Score", Action = TextChangeAction.Set, Value = 7});
        Stage.Wait(1f);
        // A full second after the Set the text still shows 7, not a value heading for 200.
        Assert.Equal("0007", score.text);
    }

    [Fact]
    public void PublishEventButtonBuildsItsEventFromTheListedFieldsOnClick()
    {
        Stage.Fresh();
        var go = Stage.Obj("BtnNextMonth", true);
        var button = go.AddComponent<Button>();
        Add<PublishEventButton>(go, x =>
        {
            // The class is found by its short name, and each descriptor sets the field of a new
            // instance named by its Key.
            x.EventClassName = "CalendarDateChange";
            x.IntegerProperties = new List<IntegerPropertyDescriptor> {new IntegerPropertyDescriptor {Key = "AddMonth", Value = 1}};
        });
        go.SetActive(true);
        var listener = new GameObject("Calendar").AddComponent<ScoreView>();
        var changes = new List<CalendarDateChange>();
        // This view has no link to the button, yet it receives the published event.
        listener.OnEvent<CalendarDateChange>().Subscribe(changes.Add);

        button.onClick.Invoke();

        var change = Assert.Single(changes);
        // Only AddMonth is listed, so AddYear and AddDay keep their default 0.
        Assert.Equal((0, 1, 0), (change.AddYear, change.AddMonth, change.AddDay));

        // An event class in a namespace, named in full.
        var ping = Stage.Obj("BtnPing", true);
        Add<PublishEventButton>(ping, x =>
        {
            // Namespace-qualified, with the assembly name after the comma.
            x.EventClassName = "BindingEvents.Ping, Tests";
            x.BooleanProperties = new List<BooleanPropertyDescriptor> {new BooleanPropertyDescriptor {Key = "Loud", Value = true}};
        });
        ping.SetActive(true);
        var pings = new List<BindingEvents.Ping>();
        listener.OnEvent<BindingEvents.Ping>().Subscribe(pings.Add);
        // PublishEvent is called directly; this object has no Button.
        ping.GetComponent<PublishEventButton>().PublishEvent();
        Assert.True(Assert.Single(pings).Loud);
    }

    [Fact]
    public void EditorFunctionExecuteRunsItsEventAfterItsTimeUnlessItsObjectIsGone()
    {
        Stage.Fresh();
        var fired = new List<string>();
        var timers = new List<GameObject>();
        foreach (var name in new[] {"Kept", "Gone"})
        {
            timers.Add(Stage.Obj(name));
            // timers[^1] is the object just added; each iteration's lambda captures its own name,
            // so each listener records its own object.
            Add<EditorFunctionExecute>(timers[^1], x => { x.InvokeAfter = 1; x.MyEvent = new UnityEvent(); x.MyEvent.AddListener(() => fired.Add(name)); });
            timers[^1].SetActive(true);
        }
        // Destroyed before the one second of InvokeAfter is up, so its event never runs.
        GameObject.Destroy(timers[1]);
        Stage.Wait(1.2f);
        Assert.Equal(new[] {"Kept"}, fired);
    }
}

namespace BindingEvents
{
    /// <summary>
    /// The event class for the namespaced PublishEventButton case; Loud is set from the
    /// BooleanProperties entry with the same Key.
    /// </summary>
    public class Ping
    {
        public bool Loud;
    }
}

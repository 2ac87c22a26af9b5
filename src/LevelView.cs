using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level on the level list: its 1-based number, stars, a lock while it is closed, a mark on the
/// last played level and on a pending award. A click on an open level publishes the view and
/// StandardLevelRoot starts it; a click on a closed one shows the Unlock popup with LockedMessage.
/// </summary>
public class LevelView : FadeInPoolItemView
{
    public IntReactiveProperty Id = new IntReactiveProperty();
    public Level Descriptor;
    public BoolReactiveProperty IsUnlocked = new BoolReactiveProperty();
    public BoolReactiveProperty HasAward = new BoolReactiveProperty();
    public BoolReactiveProperty IsAward = new BoolReactiveProperty();
    public BoolReactiveProperty IsIndicated = new BoolReactiveProperty();
    public IntReactiveProperty Stars = new IntReactiveProperty();
    public IntReactiveProperty Parameter1 = new IntReactiveProperty();

    public Button Button;
    public Text TxtNumber;
    public GameObject LockObject;
    public GameObject IndicateObject;
    public GameObject AwardObject;
    public List<GameObject> StarObjects = new List<GameObject>();

    /// <summary>
    /// Optional art: the background takes LockedSprite, OpenSprite, or once won the sprite of the
    /// colour it was won in (Parameter1).
    /// </summary>
    public Image Background;
    public Sprite LockedSprite;
    public Sprite OpenSprite;
    public Sprite[] FinishedSprites;

    public string LockedMessage = "Clear the previous level to unlock this one";


    protected override void Register()
    {
        base.Register();
        if (Button == null)
        {
            Button = GetComponent<Button>();
        }

        if (Button != null)
        {
            Button.onClick.AddListener(OnClick);
        }

        Id.Subscribe(_ => UpdateView());
        IsUnlocked.Subscribe(_ => UpdateView());
        IsIndicated.Subscribe(_ => UpdateView());
        HasAward.Subscribe(_ => UpdateView());
        Stars.Subscribe(_ => UpdateView());
        Parameter1.Subscribe(_ => UpdateView());
    }

    private void OnClick()
    {
        if (IsUnlocked.Value)
        {
            Publish(this);
        }
        else
        {
            Publish(new ShowUnlockPopupEvent
            {
                Message = LockedMessage
            });
            PopupManager.Instance.ShowPopup(PopupEnum.Unlock);
        }
    }

    public void UpdateView()
    {
        if (TxtNumber != null)
        {
            TxtNumber.text = (Id.Value + 1).ToString();
        }

        if (LockObject != null)
        {
            LockObject.SetActive(!IsUnlocked.Value);
        }

        if (IndicateObject != null)
        {
            IndicateObject.SetActive(IsIndicated.Value);
        }

        if (AwardObject != null)
        {
            AwardObject.SetActive(HasAward.Value);
        }

        for (var i = 0; i < StarObjects.Count; i++)
        {
            if (StarObjects[i] != null)
            {
                StarObjects[i].SetActive(i < Stars.Value);
            }
        }

        if (Background != null)
        {
            if (!IsUnlocked.Value)
            {
                if (LockedSprite != null)
                {
                    Background.sprite = LockedSprite;
                }
            }
            else if (Stars.Value > 0 && FinishedSprites != null && FinishedSprites.Length > 0)
            {
                Background.sprite = FinishedSprites[Mathf.Abs(Parameter1.Value) % FinishedSprites.Length];
            }
            else if (OpenSprite != null)
            {
                Background.sprite = OpenSprite;
            }
        }
    }
}

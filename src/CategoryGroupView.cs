using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One group on the group list: its name, finished levels of all levels, and a lock while it is
/// closed. A click publishes the view; StandardLevelRoot opens the group or shows the Unlock popup.
/// </summary>
public class CategoryGroupView : FenraroPoolItemView
{
    public int Index;
    public ReactiveProperty<CategoryGroup> Descriptor = new ReactiveProperty<CategoryGroup>();
    public BoolReactiveProperty IsUnlocked = new BoolReactiveProperty();
    public IntReactiveProperty Progress = new IntReactiveProperty();

    public Button Button;
    public Text TxtName;
    public Text TxtProgress;
    public string ProgressFormat = "{0}/{1}";
    public GameObject LockObject;

    protected override void Register()
    {
        base.Register();
        if (Button == null)
        {
            Button = GetComponent<Button>();
        }

        if (Button != null)
        {
            Button.onClick.AddListener(() => Publish(this));
        }

        Descriptor.Subscribe(_ => UpdateView());
        IsUnlocked.Subscribe(_ => UpdateView());
        Progress.Subscribe(_ => UpdateView());
    }

    public int TotalLevels()
    {
        var group = Descriptor.Value;
        if (group == null || group.Categories == null)
        {
            return 0;
        }

        return group.Categories.Where(x => x != null).Sum(x => x.Count);
    }

    public void UpdateView()
    {
        var group = Descriptor.Value;
        if (TxtName != null)
        {
            TxtName.text = group != null ? group.Name : string.Empty;
        }

        if (TxtProgress != null)
        {
            TxtProgress.text = string.Format(ProgressFormat, Progress.Value, TotalLevels());
        }

        if (LockObject != null)
        {
            LockObject.SetActive(!IsUnlocked.Value);
        }
    }
}

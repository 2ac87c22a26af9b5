using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pack on the category list: its name, stars won of its levels, a lock while it is closed and
/// a mark once every level is finished. A click publishes the view; StandardLevelRoot opens the pack
/// or shows the Unlock popup with the pack's condition.
/// </summary>
public class CategoryView : FadeInPoolItemView
{
    public int Index;
    public ReactiveProperty<Category> Descriptor = new ReactiveProperty<Category>();
    public BoolReactiveProperty IsUnlocked = new BoolReactiveProperty();
    public IntReactiveProperty Progress = new IntReactiveProperty();
    public BoolReactiveProperty IsFinished = new BoolReactiveProperty();

    public Button Button;
    public Text TxtName;
    public Text TxtProgress;
    public string ProgressFormat = "{0}/{1}";
    public GameObject LockObject;
    public GameObject FinishedObject;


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
        IsFinished.Subscribe(_ => UpdateView());
    }

    public void UpdateView()
    {
        var category = Descriptor.Value;
        if (TxtName != null)
        {
            TxtName.text = category != null ? category.Name : string.Empty;
        }

        if (TxtProgress != null)
        {
            TxtProgress.text = string.Format(ProgressFormat, Progress.Value, category != null ? category.Count : 0);
        }

        if (LockObject != null)
        {
            LockObject.SetActive(!IsUnlocked.Value);
        }

        if (FinishedObject != null)
        {
            FinishedObject.SetActive(IsFinished.Value);
        }
    }
}

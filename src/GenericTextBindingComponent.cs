/*
 * Shows a view's reactive int, float or string field as text on whichever uGUI Text or TextMeshPro
 * label this object carries. Start caches both labels before binding, because a UniRx reactive
 * property pushes its current value on subscribe and SetText needs them ready. Check finds the
 * field by name through reflection and keeps it only if it implements UniRx's read-only reactive
 * property interface. DoBind then subscribes and keeps the subscription for OnDestroy to release.
 */
using System.Reflection;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GenericTextBindingComponent : MonoBehaviour {
	public FenraroView View;
	public string PropertyName;
	/// <summary>
	/// Will display if text component is find
	/// </summary>
	public string DisplayFormat = "{0}";
	/// <summary>
	/// Format data to a format string
	/// </summary>
	public string ToStringFormat;
	public int NumberAdd;

	private Text _text;
	private TextMeshProUGUI _textMesh;
	private System.IDisposable _disposable;
	// Use this for initialization
	protected void Start () {
		_text = GetComponent<Text>();
		_textMesh = GetComponent<TextMeshProUGUI>();
		DoBind();
	}

	public object Check()
	{
		if (View == null)
		{
			Debug.LogError("Error : View is Null", this.gameObject);
			return null;
		}

		var field = View.GetType().GetField(PropertyName);
		if (field == null)
		{
			Debug.LogError("Error : " + View + " doesn't contain  " + PropertyName, this.gameObject);
			return null;
		}

		if (field.FieldType.GetInterface(typeof(IReadOnlyReactiveProperty<>).FullName) == null)
		{
			Debug.LogError ("Error : " + PropertyName + " is not a Property", this.gameObject);
			return null;
		}
		
		return field.GetValue(View);
	}

	public void DoBind()
	{
		// An empty DisplayFormat, or one without a {0} slot, falls back to showing the bare value.
		if (DisplayFormat == string.Empty)
		{
			DisplayFormat = "{0}";
		}
		else if (!DisplayFormat.Contains("{0}"))
		{
			Debug.Log("DisplayFormat is not valid");
			DisplayFormat = "{0}";
		}
		
		var reactiveProperty = Check();
		if (reactiveProperty != null)
		{
			if (reactiveProperty is IntReactiveProperty)
			{
				_disposable = (reactiveProperty as IntReactiveProperty).Subscribe(value =>
				{
					// Example: value 5, NumberAdd 1, ToStringFormat D3 and DisplayFormat Lv {0}
					// give Lv 006; an empty ToStringFormat gives plain 6.
					SetText(string.Format(DisplayFormat, (value + NumberAdd).ToString(ToStringFormat)));
				});
			}
			else if (reactiveProperty is FloatReactiveProperty)
			{
				_disposable = (reactiveProperty as FloatReactiveProperty).Subscribe(value =>
				{
					SetText(string.Format(DisplayFormat, (value + NumberAdd).ToString(ToStringFormat)));
				});
			}
			else if (reactiveProperty is StringReactiveProperty)
			{
				_disposable = (reactiveProperty as StringReactiveProperty).Subscribe(value =>
				{
					SetText(string.Format(DisplayFormat, value));
				});
			}
			else
			{
				Debug.LogError("Not Supported yet");
			}
		}
	}
	
	private void OnDestroy()
	{
		// Disposing stops further values from writing to this destroyed component.
		if (_disposable != null)
		{
			_disposable.Dispose();
		}
	}

	private void SetText(string text)
	{
		if (_text != null)
		{
			_text.text = text;
		}

		if (_textMesh != null)
		{
			_textMesh.text = text;
		}
	}
}

/*
 * Turns one reactive field of a view into a true/false Result by testing each value it publishes.
 * Check finds the public field named PropertyName by reflection and returns its value only when
 * its type implements UniRx's read-only reactive property interface, otherwise null without
 * logging. DoBind subscribes according to the field's concrete type and Conditon, and each
 * published value passes through Trigger into Result.
 */
using System.Reflection;
using UniRx;
using UnityEngine;

[System.Serializable]
public class ViewPropertyToggle
{
	public FenraroView View;
	public string PropertyName;
	public MyEnumCondition Conditon;
	public int ConditionValue;
	/// <summary>
	/// Unity skips this field, so each instance gets its property from this initializer.
	/// </summary>
	[System.NonSerialized]
	public BoolReactiveProperty Result = new BoolReactiveProperty();
	public object Check()
	{
		if (View == null)
		{
			return null;
		}

		var field = View.GetType().GetField(PropertyName);
		if (field == null)
		{
			return null;
		}

		if (field.FieldType.GetInterface(typeof(IReadOnlyReactiveProperty<>).FullName) == null)
		{
			return null;
		}
		
		return field.GetValue(View);
	}
	
	public void DoBind()
	{
		var reactiveProperty = Check();
		if (reactiveProperty != null)
		{			
			// Bool fields accept only True or False and int fields only the ordering conditions; a
			// mismatch logs and binds nothing, and other reactive types are ignored silently.
			if (reactiveProperty is BoolReactiveProperty)
			{
				//Compare with bool
				if (Conditon == MyEnumCondition.True)
				{
					(reactiveProperty as BoolReactiveProperty).Subscribe(value =>
					{
						Trigger(value == true);
					});
				}
				else if (Conditon == MyEnumCondition.False)
				{
					(reactiveProperty as BoolReactiveProperty).Subscribe(value =>
					{
						Trigger(value == false);
					});
				}
				else
				{
					Debug.LogError("Condition doesn't match : Property=" + reactiveProperty + " Conditon="+ Conditon);
				}
			}
			else if (reactiveProperty is IntReactiveProperty)
			{
				//Compare with int
				if (Conditon == MyEnumCondition.Greater)
				{
					(reactiveProperty as IntReactiveProperty).Subscribe(value =>
					{
						// Example: Greater with ConditionValue 3 maps 5 to true and 3 to false.
						Trigger(value > ConditionValue);
					});
				}
				else if (Conditon == MyEnumCondition.GreaterOrEqual)
				{
					(reactiveProperty as IntReactiveProperty).Subscribe(value =>
					{
						Trigger(value >= ConditionValue);
					});
				}
				else if (Conditon == MyEnumCondition.Equal)
				{
					(reactiveProperty as IntReactiveProperty).Subscribe(value =>
					{
						Trigger(value == ConditionValue);
					});
				}
				else if (Conditon == MyEnumCondition.LessOrEqual)
				{
					(reactiveProperty as IntReactiveProperty).Subscribe(value =>
					{
						Trigger(value <= ConditionValue);
					});
				}
				else if (Conditon == MyEnumCondition.Less)
				{
					(reactiveProperty as IntReactiveProperty).Subscribe(value =>
					{
						Trigger(value < ConditionValue);
					});
				}
				else
				{
					Debug.LogError("Condition doesn't match : Property=" + reactiveProperty + " Conditon=" + Conditon);
				}
			}
			else if (reactiveProperty is FloatReactiveProperty)
			{
				Debug.LogError("Not support yet");
			}
		}
		else
		{
			Debug.LogError("Not found " + PropertyName + " in " + View, View);
		}
	}

	/// <summary>
	/// Virtual so subclasses can react further; a UniRx ReactiveProperty notifies subscribers only
	/// when the value changes.
	/// </summary>
	public virtual void Trigger(bool isOn)
	{
		Result.Value = isOn;
	}
}

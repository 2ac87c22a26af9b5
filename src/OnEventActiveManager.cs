using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// At Awake, finds every OnEventComponentBase, including inactive ones, and subscribes it, so
/// components on disabled objects still receive events.
/// </summary>
public class OnEventActiveManager : MonoBehaviour
{
	public List<OnEventComponentBase> OnEventComponents;

	// Use this for initialization
	void Awake ()
	{
		OnEventComponents = Resources.FindObjectsOfTypeAll<OnEventComponentBase>().ToList();
		
		foreach (var c in OnEventComponents)
		{
			c.Active();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

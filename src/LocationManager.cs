/*
 * Holds a keyed list of transforms and returns their world positions. Awake publishes the instance
 * that woke last through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationManager : MonoBehaviour
{
    public static LocationManager Instance;

    public Canvas MainCanvas;
    public Camera Camera2D;
    public List<LocationItem> Locations;

    private void Awake()
	{
		Instance = this;
	}

	public Vector3 GetCanvasPosition(string key)
	{
		// The lookup is by exact key; when keys are duplicated, the first entry wins.
		var location = Locations.Find(x => x.Key == key);
		var rectTransform = location.Transform as RectTransform;

        if (rectTransform != null)
        {
            return rectTransform.position;
        }
        
        return location.Transform.position;
    }

    public Vector3 GetCameraPosition(string key)
    {
        var location = Locations.Find(x => x.Key == key);
        return location.Transform.position;
    }
}

/*
 * Moves this object onto a named location from LocationManager. UI objects use the canvas lookup
 * and other objects use the camera lookup, and the shared instance is used when none is assigned.
 */
using UnityEngine;

[RequireComponent(typeof(EditorFunctionExecute))]
public class LocationManagerTest : MonoBehaviour
{
	public LocationManager Instance;

	public void SetPos(string key)
	{
		if (Instance == null)
		{
			Instance = LocationManager.Instance;
		}

		// This is null for an object with a plain Transform, which selects the camera branch.
		var uiItem = GetComponent<RectTransform>();

        if (uiItem != null)
        {
            uiItem.position = Instance.GetCanvasPosition(key).RemoveZ();
        }
        else
        {
            transform.position = Instance.GetCameraPosition(key).RemoveZ();
        }
    }
}

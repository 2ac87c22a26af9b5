/*
 * On each button click, opens the URL stored in Unity Remote Settings under Key, or DefaultURL
 * when that key isn't present.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OpenRemoteSettingURL : MonoBehaviour
{
	public string Key;
	public string DefaultURL = "http://studio.example/privacy.html";
	
	private void Start()
	{
		var button = GetComponent<Button>();
		
		button.onClick.AddListener(delegate
		{
			Application.OpenURL(RemoteSettings.GetString(Key, DefaultURL));
		});
	}

}

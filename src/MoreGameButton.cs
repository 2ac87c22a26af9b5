/*
 * Wires the required Button so each click calls MoreGame on the shared AppConfigurationManager
 * instance.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class MoreGameButton : MonoBehaviour
{
	private void Start()
	{
		var button = GetComponent<Button>();
        button.onClick.AddListener(delegate
        {
	        AppConfigurationManager.Instance.MoreGame();
        });
	}
}

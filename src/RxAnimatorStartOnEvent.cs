using ObvoTra.Kernel;
using UniRx;
using UnityEngine;

public class RxAnimatorStartOnEvent : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

#if ENABLE_IAP
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
#endif

public class bgCamera : MonoBehaviour 
{
	void Awake () 
	{
		DestroyImmediate (gameObject);
	}
	void Start ()
	{
		
	}
	
	void Update () 
	{
		
	}

}

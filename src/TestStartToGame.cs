/*
 * Copies modules in Awake, which runs before Start initializes the QR code; Escape quits.
 */
using PribeLor.SmartTvLobby.PhoneControl;
using Antares.QRCode;
using UnityEngine;

public class TestStartToGame : MonoBehaviour 
{
	void Awake()
	{
		ModuleUtility.ins.CopyModules();
	}

	void Start()
	{
		ModuleUtility.ins.InitQRCode();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}


/*
 * Waits until the second Update call, then once initialises the locked packs and opens the main
 * menu without saving player data first.
 */
using UnityEngine;

using Tortavel.ToolKit;
using Tortavel.Kubiko.Settings;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.Audio;
using Tortavel.Kubiko.Helpers.ScenesManager;

public class Bootup : MonoBehaviour {

	private int _skip = 0;
	private bool _load = false;
	
	void Update () 
	{
		_skip++;
		if (_skip > 1 && !_load)
		{
			_load = true;
			LockedPacksManager.Instance.Init();
            ScenesManager.Instance.ShowMainMenuScene(false);

            return;
		}
	}
}

/*
 * Quit dialog: it logs an exit analytics event with the total game count, then kills its own
 * process.
 */
using UnityEngine;
using System.Diagnostics;
using Melreza;

public class QuitPanel : BackButtonSupportMonoBehaviour {


	void Start () {
	}

	void Update () {
	}

	public void QuitGame() {
		GACenter.Instance.LogEventValue ("exit_game", "game_count", GameCenter.Instance.totalGameCount);
		Process.GetCurrentProcess().Kill();
	}
}

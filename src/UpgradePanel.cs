/*
 * Upgrade panel with fields for the attack speed, dex and rage charge cells.
 */
using UnityEngine;
using UnityEngine.UI;
using Melreza;

public class UpgradePanel : BackButtonSupportMonoBehaviour {
	UpgradeCell attackSpeedCell;
	UpgradeCell dexCell;
	UpgradeCell rageChargeCell;

	void Start () {
        
    }

	void Update () {
	}
}

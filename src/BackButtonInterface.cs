/*
 * Declares the single back-button callback, BackAction, that implementing classes supply.
 */
using UnityEngine;

public interface BackButtonInterface {
	void BackAction();
}

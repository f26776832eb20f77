/*
 * Empty MonoBehaviour; its Start, Update and OnBackAction do nothing.
 */
using UnityEngine;

public class BackButtonHandler : MonoBehaviour {

    void Start () {
    }

    void Update () {
    }

    public void OnBackAction() {
    }
}

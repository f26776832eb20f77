/*
 * Gives a Button a shared click animation and sound: on Start it assigns the "Button" animator
 * controller and adds a click listener that plays the gui_button state and the AudioController's
 * button sound.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Animator))] 
public class MelrezaButton : MonoBehaviour 
{	

	// Use this for initialization
	void Start () 
	{
        this.GetComponent<Button> ().onClick.AddListener (PlayButtonClickSound);
        this.GetComponent<Animator> ().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController> ("Button");
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    void PlayButtonClickSound()
    {
        this.GetComponent<Animator> ().Play ("gui_button");
        AudioController ac = FindObjectOfType<AudioController>();
        ac.PlaySound(ac.button);
    }
}

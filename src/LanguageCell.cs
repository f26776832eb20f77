/*
 * List row that shows a language title; choosing it saves the language code and reloads the
 * current scene.
 */
using UnityEngine;
using Melreza;
using UnityEngine.UI;

public class LanguageCell : MonoBehaviour {

    LanguageInfo info;
    public Text title;

    public LanguageCell()
    {
    }

	void Start () {
	}
	
	void Update () {
	}

    public void SetLanguageInfo(LanguageInfo theInfo)
    {
        this.info = theInfo;

        title.text = info.title;
    }

    public void ChangeLanguage()
    {
        Singleton<GameProperty>.Instance.SetLanguageCode(info.code);
        Application.LoadLevel(Application.loadedLevel);
    }
}

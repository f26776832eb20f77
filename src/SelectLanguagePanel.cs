/*
 * Builds the language list once at Start. It clears the content view, then instantiates one cell
 * per parsed language info and parents it without keeping its world position.
 */
using UnityEngine;
using Melreza;

public class SelectLanguagePanel : BackButtonSupportMonoBehaviour {
	public GameObject contentView;
	public GameObject languageCellPrefebs;

	void Start () { 
		contentView.transform.DestroyChildren ();
		foreach (var info in LanguangeInfoParaser.Instance.languageInfos) {
			var go = (GameObject)Instantiate (languageCellPrefebs);
			go.GetComponent<LanguageCell> ().SetLanguageInfo (info);
			go.transform.SetParent (contentView.transform, false);
		}
	}

	void Update () {
	
	}
}

/*
 * Runs the loading screen. It picks and applies the UI language, starts loading the next scene in
 * the background without activating it, and preloads ads on a local network. It shows a tap prompt
 * when loading is ready, and LoadMainScene then activates the loaded scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using SmartLocalization;
using Melreza;


public class IntroScene : MonoBehaviour{

	AsyncOperation asyncOperation;
	
	public Animator loadingAnimator;

	public Sprite enTitle;
	public Sprite koTitle;
	
	public SpriteRenderer titleSpriteRenderer;
	public SpriteRenderer title2SpriteRenderer;

	
	public Text loadingText;
	public Text tabToStartText;
	
	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// An empty saved code means no language was chosen yet. The device culture is used if
		// supported, otherwise "en".
		if(GameProperty.Instance.GetLanguageCode().Length == 0)
		{
			SmartCultureInfo localLanguage = LanguageManager.Instance.GetDeviceCultureIfSupported();
			if (localLanguage != null)
			{
				GameProperty.Instance.SetLanguageCode(localLanguage.languageCode);
			}
			else
			{
				GameProperty.Instance.SetLanguageCode("en");			  
			}
		}
		
		LanguageManager.Instance.ChangeLanguage(GameProperty.Instance.GetLanguageCode());

	}
	
	void Start(){
		asyncOperation = SceneManager.LoadSceneAsync(1);
		
		
		asyncOperation.allowSceneActivation = false;
		
		tabToStartText.gameObject.SetActive(false);
		Singleton<AdMobController>.Instance.PreLoadAtWifi();
		Singleton<AdMobRewardADController>.Instance.PreLoadAtWifi();
		if(Application.systemLanguage==SystemLanguage.Korean)
		{
			titleSpriteRenderer.sprite = koTitle;
			title2SpriteRenderer.sprite = koTitle;

		}else{
			titleSpriteRenderer.sprite = enTitle;
			title2SpriteRenderer.sprite = enTitle;			
		}
		
	}
	
	void Update () {
		// With activation held back, progress stops at 0.9, so 0.9 is treated as done. For
		// example, 0.45 shows "45%".
		if (asyncOperation.progress < 0.9f)
		{
			loadingText.text = ((int)(asyncOperation.progress * 100)).ToString() + "%";
		}
		else if(asyncOperation.progress >= 0.9f)
		{
			loadingAnimator.Stop();
			loadingText.text = "100%";
			tabToStartText.gameObject.SetActive(true);
		}
	}
	
	public void LoadMainScene(){
		asyncOperation.allowSceneActivation = true;
	}

}

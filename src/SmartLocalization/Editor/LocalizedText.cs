using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using SmartLocalization.Editor;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// Attach this to any object with a text component to dynamically update the text based 
    /// on the current language when it's changed.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        private Text textObject;
        /// <summary>
        /// Must be set to a real key in the inspector for each text.
        /// </summary>
        public string localizedKey = "INSERT_KEY_HERE";

        void Start()
        {
            textObject = GetComponent<Text>();
            LanguageManager languageManager = LanguageManager.Instance;
            // Subscribes, then applies once so the text is right before any language change.
            languageManager.OnChangeLanguage += OnChangeLanguage;
            OnChangeLanguage(languageManager);
        }

        void OnDestroy()
        {
            // Checking HasInstance keeps teardown from touching a manager that is already gone.
            if (LanguageManager.HasInstance)
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }

        void OnChangeLanguage(LanguageManager languageManager)
        {
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}

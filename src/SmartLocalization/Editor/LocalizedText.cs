using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	/// <summary>
	/// Guarantees that GetComponent&lt;Text&gt; in Start finds a Text.
	/// </summary>
	[RequireComponent(typeof(UnityEngine.UI.Text))]
	public class LocalizedText : MonoBehaviour {
		
		private Text textObject;
		/// <summary>
		/// Must be replaced with a real key from the language files.
		/// </summary>
		public string localizedKey = "INSERT_KEY_HERE";

		private void Start()
		{
			textObject = GetComponent<Text>();
			LanguageManager languageManager = LanguageManager.Instance;
			
			// Subscribe OnChangeLanguage method to get event call when the language is changed
			languageManager.OnChangeLanguage += OnChangeLanguage;
			
			// Call it once to let the localize content (Important for the first scene)
			OnChangeLanguage(languageManager);
		}
		/// <summary>
		/// Unsubscribes only while a manager still exists, so the handler is not left on a manager
		/// that outlives this object.
		/// </summary>
		private void OnDestroy()
		{
			// Remove callback when object goes out of scope
			if(LanguageManager.HasInstance)
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
		/// <summary>
		/// Method is called when LanguageManager changes the language
		/// </summary>
		/// <param name="languageManager">Reference of LanguageManager</param>
		private void OnChangeLanguage(LanguageManager languageManager)
		{
			// Set the localized value into the text object
			textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
		}
	}
}

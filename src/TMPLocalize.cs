/*
 * Sets the attached TextMeshPro text from Language.Get each time the component is enabled and each
 * time the language switches.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TMP_Text))]
public class TMPLocalize : MonoBehaviour, ILocalize
{
	public string sheetTitle;

	public string textKey;

	public bool findRegex;

	public bool setByUserInputKey;

	private void OnEnable()
	{
		UpdateLocalizedText();
	}

	public void OnLanguageSwitch()
	{
		UpdateLocalizedText();
	}

	private void UpdateLocalizedText()
	{
		// An empty or null sheet title falls back to the "Common" sheet.
		GetComponent<TMP_Text>().text = Language.Get(textKey, (!string.IsNullOrEmpty(sheetTitle)) ? sheetTitle : "Common");
	}
}

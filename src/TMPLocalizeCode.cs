/*
 * Writes the current language value, as a string, into the attached TextMeshPro text on start, on
 * enable and on every language switch.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TMP_Text))]
public class TMPLocalizeCode : MonoBehaviour, ILocalize
{
	private void Start()
	{
		UpdateLocalizedText();
	}

	public void OnLanguageSwitch()
	{
		UpdateLocalizedText();
	}

	private void OnEnable()
	{
		UpdateLocalizedText();
	}

	private void UpdateLocalizedText()
	{
		GetComponent<TMP_Text>().text = Language.CurrentLanguage().ToString();
	}
}

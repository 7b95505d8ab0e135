/*
 * A serializable pair of a soft currency type and an integer value.
 */
using UnityEngine;

[System.Serializable]
public class Price
{
	public SoftCurrencyType currencyType;

	public int value;

	public Sprite GetIcon()
	{
		return null;
	}
}

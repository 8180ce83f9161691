/*
 * Restricts a promo-code input field to ASCII letters, digits and dashes by hooking a validator
 * into NGUI's input.
 */
using UnityEngine;

/// <summary>
/// Only allowing certain ascii characters
/// </summary>
public class PromoInput : UIInput 
{

	// Use this for initialization
	void Start () 
	{
		this.onValidate += ValidateIt;
	}
	
	private char ValidateIt(string text, int charIndex, char addedChar)
	{
		if (addedChar >= 'A' && addedChar <= 'Z') return addedChar;
		if (addedChar >= 'a' && addedChar <= 'z') return addedChar;
		if (addedChar >= '0' && addedChar <= '9') return addedChar;
		if (addedChar == '-') return addedChar;
		// Returning '\0' rejects the character.
		return '\0';
	}
}

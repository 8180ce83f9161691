/*
 * Limits typed characters to ASCII letters, digits, underscore, period and hyphen.
 */
using System;
using UnityEngine;

public class LoginInput : UIInput
{
  void Start()
  {
    // Adds this validator to any existing one instead of replacing it.
    onValidate = (OnValidate)Delegate.Combine(onValidate, new OnValidate(ValidateIt));
  }
  char ValidateIt(string text, int pos, char ch)
  {
    if(ch >= 'A' && ch <= 'Z')
    {
      return ch;
    }
    if (ch >= 'a' && ch <= 'z')
    {
      return ch;
    }
    if (ch >= '0' && ch <= '9')
    {
      return ch;
    }
    if (ch == '_')
    {
      return ch;
    }
    if (ch == '.')
    {
      return ch;
    }
    if (ch == '-')
    {
      return ch;
    }

    // Returning '\0' makes the input drop the character.
    return '\0';
  }
}

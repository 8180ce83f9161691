/*
 * On click, sends the basic-login event up the transform hierarchy to a Login component through a
 * BubbleSignal created in Start.
 */
using UnityEngine;
using Svelto.ServiceLayer;
using Svelto.SignalChain;

namespace Login
{
  public class LoginButton : MonoBehaviour
  {
    BubbleSignal<global::Login.Login> _signal;

    void Start()
    {
      _signal = new BubbleSignal<global::Login.Login>(transform);
    }

    void OnClick()
    {
      _signal.TargetedDispatch<string>(LookupKeys2.LoginWithBasicLoginTypeEvent);    
    }
  }
}

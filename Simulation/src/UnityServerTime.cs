/*
 * Reports Unity's Time.time as the time and ignores assignments.
 */
using UnityEngine;

internal sealed class UnityServerTime : IServerTimeClient
{
      public float time
      {
	     get { return Time.time; }
	     set { }
      }
}

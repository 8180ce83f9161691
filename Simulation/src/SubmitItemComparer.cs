/*
 * Orders GA_Event items ahead of all others; within the same group, the later AddTime comes first.
 * For times 2 and 5, the item at 5 sorts first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

internal sealed class SubmitItemComparer : IComparer<GA_Submit.Item>
{
	public int Compare(GA_Submit.Item first, GA_Submit.Item second)
	{
		if (first.Type != GA_Submit.CategoryType.GA_Event && second.Type == GA_Submit.CategoryType.GA_Event)
		{
			return 1;
		}

		if (second.Type != GA_Submit.CategoryType.GA_Event && first.Type == GA_Submit.CategoryType.GA_Event)
		{
			return -1;
		}

		float aTime = first.AddTime;
		float aTime2 = second.AddTime;
		if (aTime < aTime2)
		{
			return 1;
		}
		if (aTime == aTime2)
		{
			return 0;
		}
		return -1;
	}
}

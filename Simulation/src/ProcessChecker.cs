#pragma warning disable 109
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Process=System.Diagnostics.Process;
		 
/// <summary>
/// Looks for a running process by exact name among every process visible to this client.
/// </summary>
internal sealed class ProcessChecker
{
    public static global::System.Boolean IsProcessRunning( global::System.String processName )
    {
		try
		{
			Process[] processes = Process.GetProcesses();
			foreach(Process p in processes)
			{
				if(!p.HasExited && p.ProcessName == processName)
				{
					return true;
				}
			}
		}
		catch(global::System.Exception e)
		{
			// Any failure while listing or inspecting processes counts as "running", so the caller
			// gets true rather than an error.
			Utility.Console.Log(global::ResourceStrings.Lookup(-700164854) + e.Message);
			return true;
		}
        return false;
    }

    public ProcessChecker()
    {
    }
}

/*
 * Hands network results to Unity's main loop: OnConnectedCallback and the error handlers only set
 * flags and fields, and Update consumes each flag once per frame. Update also calls Connect again
 * when RoomManager reports no connection, no connection result is pending, and more than the retry
 * delay has passed since the last-attempt time. Byte-array handlers decode ASCII text split on
 * colons, while CanEnterGame parses comma-separated status, address and port.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public sealed class LobbyClientUnityTest : MonoBehaviour, IDependencyAware
{
    void IDependencyAware.OnDependenciesInjected()
    {
    }

    // Use this for initialization
    private void Start()
    {
        Connect();
    }

    private void Connect()
    {
    }

    private bool inGame = false;

    // Update is called once per frame
    private void Update()
    {
        if (_processConnectedResult)
        {
            // Clearing the flag before acting means each result is handled once even though the
            // flag is polled every frame.
            _processConnectedResult = false;
            ProcessConnectionResult(_connectionResult);
        }
        if (_processError)
        {
            _processError = false;
            // Logs whichever body key the last handler set, e.g. "ERROR: errorTitleDeath;
            // ErrorCodeMatchmakingSystemUnavailable2P".
            Utility.Console.LogError("ERROR: " + _strErrorTitleKey + "; " + _strErrorBodyKey);
        }

        UpdateConnectToLobby();
    }

    /// <summary>
    /// The parameter shadows the field of the same name; a false result registers nothing and
    /// leaves reconnection to UpdateConnectToLobby.
    /// </summary>
    private void ProcessConnectionResult(bool _connectionResult)
    {
        if(_connectionResult)
        {
		    RegisterToLobby();
        }
    }

    private bool _connectionResult = false;
    private bool _processConnectedResult = false;
    private string _strErrorTitleKey = "errorTitleDeath";
    private string _strErrorBodyKey = String.Empty;
    private bool _processError = false;
    private float _timeSinceLastConnectionAttempt = 0;
    /// <summary>
    /// In seconds; with the last-attempt time at 0, a retry becomes possible once
    /// realtimeSinceStartup exceeds 30.
    /// </summary>
    private float _connectionRetryDelay = 30.0f;

    public void RegisterToLobby()
    {
    }

    private void UpdateConnectToLobby()
    {
		if(!RoomManager.Instance().IsConnected())
		{
			if(!_processConnectedResult)
			{
				if((Time.realtimeSinceStartup - _timeSinceLastConnectionAttempt) > _connectionRetryDelay)
				{
					_timeSinceLastConnectionAttempt = Time.realtimeSinceStartup;
					Connect();
				}
			}
		}
    }

    public void ProcessServerResponse(byte[] data)
    {
    }

    private void ProgressRegisteredInLobby(byte[] data)
    {
		ListenForUpdate();
		RegisterInGame();
    }

    private void RegisterInGame()
    {
    }

    public void ListenForUpdate()
    {
    }

    private void ProcessRegisteredInGame(byte[] data)
    {
        string str = System.Text.Encoding.ASCII.GetString(data);

        string[] subStr = str.Split(':');
        // Text before the first colon is compared with Constant.STR_SUCCESS. A match logs the
        // second field, and any other reply sets the lobby time-out key for Update to log.
        if (string.Compare(subStr[0], Constant.STR_SUCCESS) == 0)
        {
            Utility.Console.LogError("Successful: " + subStr[1]);
        }
        else
        {
			_strErrorBodyKey = "ErrorCodeTimeOutWaitingInLobbyMM1P5";
            _processError = true;
        }
    }

    private void ProcessLobbyTemporarilyUnavailable(byte[] data)
    {
		_strErrorBodyKey = "ErrorCodeMatchmakingSystemUnavailable2P";
        _processError = true;
    }

    private void ProcessListeningInLobby(byte[] data) { }

    private void ProcessEnterGame(byte[] data)
    {
        string str = System.Text.Encoding.ASCII.GetString(data);

        // Expects "address:port"; a reply without a colon throws on subStr[1], and a non-numeric
        // port makes int.Parse throw FormatException.
        string[] subStr = str.Split(':');
        string ipAddress = subStr[0];
        int port = int.Parse(subStr[1]);

        MachineRegistry.DefaultName = ipAddress;
        MachineRegistry.InvalidId = port;
    }

    private void ProcessSetLobbyState(byte[] data) { }

    public void OnConnectedCallback(Boolean args)
    {
        _processConnectedResult = true;
        _connectionResult = args;
    }

    public void UpdateQueuePosition(int pos)
    {
        if (pos == -1)
        {
            Utility.Console.Log("Looking for match...");
        }
        else
        {
            Utility.Console.Log("Queue position: " + pos);
        }
    }

    private void ProcessClientException(Exception e)
    {
        Utility.Console.LogError("ERROR: " + "Client event: " + e);
    }

    public void HandleClientError(string error)
    {

        _strErrorBodyKey = "ErrorCodeTimeOutWaitingInLobbyMM1P5";
		        _processError = true;
    }

    public void HandleServerShutdown()
    {
        _strErrorBodyKey = "ErrorCodeTimeOutWaitingInLobbyMM1P5";
        _processError = true;
    }

    /// <summary>
    /// Returns true only for exactly three comma fields whose first and third parse as integers and
    /// whose status is 0. For example, "0,host,7777" gives "host", port 7777 and true, while
    /// "1,host,7777" or a two-field string gives false. Whenever there are three fields the address
    /// is still set, and a failed port parse leaves iPort at 0.
    /// </summary>
    private bool CanEnterGame(string strArgs, out string strIPAddr, out int iPort)
    {
        bool bSuccess = false;
        strIPAddr = string.Empty;
        iPort = -1;

        string[] strSplit = strArgs.Split(',');
        if (strSplit.Length == 3)
        {
            int iStatus = -1;
            strIPAddr = strSplit[1];
            iPort = -1;


            bSuccess = int.TryParse(strSplit[0], out iStatus);
            bSuccess &= int.TryParse(strSplit[2], out iPort);

            return bSuccess && iStatus == 0;
        }

        return bSuccess;
    }

    private void EnterGame(string ip, int port)
    {
        // inGame is never cleared, so only the first call logs.
        if (!inGame)
        {
            Utility.Console.Log("Entering game");
            inGame = true;
        }
    }
}

 /*
  * Passes one reply from a connection on to a game connection and then detaches itself, or reports
  * a timeout if the connection drops first. The constructor subscribes both handlers and creates a
  * unique key. A message is accepted when its type matches a looked-up string or when its last
  * element equals that key. Whichever handler fires first unsubscribes both, so each instance
  * serves a single exchange.
  */
 #region using
 using System;
 using PlayerEvriVex;
 #endregion
     internal sealed class ConnectionMessageListener
     {
         #region Private Methods
         public ConnectionMessageListener(GameConnection openConnection, Connection connection, Action<Exception> timeout)
         {
             // A fresh GUID string for each instance, so replies meant for other listeners fail
             // the key comparison.
             listenerKey = Guid.NewGuid().ToString();

             currentConnection = connection;
             currentConnection.AddOnDisconnect(ForceDisconnectConnection);
             currentConnection.AddOnMessage(OnMessageReceived);

             apiConnection = openConnection;

             timeoutCallback = timeout;
         }

         public string GetConnectionId()
         {
             return listenerKey;
         }

         public void OnMessageReceived(object sender, Message receivedMessage)
         {
             var canUnbind = false;
             try
             {
                 canUnbind = (receivedMessage.Type == ResourceStrings.Lookup(-700164155) || listenerKey == receivedMessage.GetString((uint)receivedMessage.Count - 1u));
                 if (canUnbind)
                 {
                     apiConnection.onMessage(sender, receivedMessage);
                 }
             }
             catch (Exception e)
             {
                 // A failure in the match check or in the forwarding handler is logged, wrapped
                 // with the message type as its text, and is not rethrown.
                 Utility.Console.LogException(new Exception(receivedMessage.Type,e));
             }
             finally
             {
                 if (canUnbind)
                 {
                     currentConnection.OnMessage -= OnMessageReceived;
                     currentConnection.OnDisconnect -= ForceDisconnectConnection;
                 }
             }
         }

         void ForceDisconnectConnection(object sender, string message)
         {
             currentConnection.OnDisconnect -= ForceDisconnectConnection;
             currentConnection.OnMessage -= OnMessageReceived;
             timeoutCallback(new TimeoutException(message));
             timeoutCallback = null;
         }
         #endregion

         #region Variables

         readonly string listenerKey;
         readonly GameConnection apiConnection;
         readonly Connection currentConnection;
         Action<Exception> timeoutCallback;
         #endregion
     }

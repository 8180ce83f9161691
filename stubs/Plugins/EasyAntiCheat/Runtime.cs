// Stand-in for the EasyAntiCheat client SDK: a runtime that loads at once and reports ready.
// Initialize reports a successful load; handing it the user token connects it, which it reports
// as a connection state change.
using System;

namespace EasyAntiCheat.Client
{
    public static class Runtime
    {
        private static bool _active;
        private static EventHandler<StateChangedEventArgs> _stateChanged;
        private static byte[] _userToken;

        public static RuntimeConnection Connection { get; } = new RuntimeConnection();

        public static byte[] UserToken
        {
            get { return _userToken; }
            set
            {
                _userToken = value;
                if (_active && value != null)
                {
                    Connection.Status = ConnectionStatus.Connected;
                    Connection.StatusMessage = string.Empty;
                    if (_stateChanged != null)
                    {
                        _stateChanged(null, new StateChangedEventArgs { Type = StateChangeType.Connection, Message = string.Empty });
                    }
                }
            }
        }

        public static void Initialize(EventHandler<LoadCompletedEventArgs> loadCompleted, EventHandler<LoadProgressEventArgs> loadProgress, EventHandler<StateChangedEventArgs> stateChanged)
        {
            _active = true;
            _stateChanged = stateChanged;
            if (loadCompleted != null)
            {
                loadCompleted(null, new LoadCompletedEventArgs { Status = LoadResult.Success, Message = string.Empty });
            }
        }

        public static bool IsActive()
        {
            return _active;
        }

        public static void Release()
        {
            _active = false;
            _stateChanged = null;
            Connection.Status = ConnectionStatus.Disconnected;
        }
    }
}

using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

    /// <summary>
    /// Photon operation 52 sends a machine id and expects a string array in response parameter 63.
    /// </summary>
    internal sealed class PhotonStringArrayRequest : ServiceRequestBase2<PayloadHolder>, IServiceRequest<string>, IAnswerOnComplete<PayloadHolder>, IRequestTag, IServiceRequest, IAbstractTask, ITask
    {
        public PhotonStringArrayRequest() : base(ResourceStrings.Lookup(-700098106), ResourceStrings.Lookup(-700085032), 0)
        {
        }

        public void Inject(string machineId)
        {
            this.machineId = machineId;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        private void Add(Action<bool> value)
        {
            _onComplete += value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        private void Remove(Action<bool> value)
        {
            _onComplete -= value;
        }

        /// <summary>
        /// Returns itself so calls can be chained.
        /// </summary>
        public IAbstractTask OnComplete(Action<bool> onComplete)
        {
            _onComplete += onComplete;
            return this;
        }

        public bool isDone
        {
            get { return _isDone; }
        }

        private void Set(bool value)
        {
            _isDone = value;
        }

        public float progress
        {
            get { return _progress; }
        }

        private void Set(float value)
        {
            _progress = value;
        }

        public IServiceRequest SetAnswer(IServiceAnswer<PayloadHolder> value)
        {
            serviceAnswer = value;
            return this;
        }

        protected override byte GetOperationCode()
        {
            return 52;
        }

        protected override OperationRequest BuildOperationRequest()
        {
            var d = new OperationRequest();
            d.Parameters = new Dictionary<byte, object>();
            // Parameter 62 carries the machine id. It must be injected before the request is
            // built.
            d.Parameters[62] = this.machineId;
            d.OperationCode = GetOperationCode();
            return d;
        }

        protected override PayloadHolder ParseResponse(OperationResponse response)
        {
            // The cast throws if parameter 63 is missing or not a string array.
            var ids = (string[])response.Parameters[63];
            // Marks the task done with full progress only after a successful parse.
            Set(true);
            Set(1f);
            return new PayloadHolder(ids);
        }

        private string machineId;
        private Action<bool> _onComplete;
        private bool _isDone;
        private float _progress;
    }

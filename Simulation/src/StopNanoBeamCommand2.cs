 /*
  * Turns a player position message into a stop signal for the cube it points at. Inject casts its
  * argument with as and stores it. Execute reads the slot index and grid position, asks
  * BlockLookup for the matching cube object and, when one is found, dispatches that object's
  * instance ID on StopNanoBeamSignal. Execute uses the stored message without a null check, so
  * Inject must have received a PlayerPositionMessage first.
  */
 #region
 using UnityEngine;
 using Svelto.IoC;
 using Svelto.Command;
 #endregion
   internal sealed class StopNanoBeamCommand2 : IInjectableCommand<object>
    {
        #region Public Methods

        public ICommand Inject(object messagesComponent)
        {
            mParameters = messagesComponent as PlayerPositionMessage;
            return this;
        }

        public void Execute()
        {
            int hit = mParameters.slotIndex;
            Byte3 onGridPosition = mParameters.position;
            GameObject cubeGameObject = BlockLookup.FindCubeObject(onGridPosition, hit);
            if (!IsCubeGameObjectNull(cubeGameObject))
            {
                int ID = (cubeGameObject.GetInstanceID());
                // The ID is copied into a local because Dispatch takes it by reference.
                StopNanoBeamSignal.Dispatch(ref ID);
            }
        }

        bool IsCubeGameObjectNull(GameObject cubeObject)
        {
            return cubeObject == null;
        }
        #endregion

        #region Variables

        PlayerPositionMessage mParameters;

        [Inject]
        public TargetViewRegistry ShipStateLookup
        {
            private get;
            set;
        }

        [Inject]
        public TargetRegistry2 ShipStateProvider
        {
            private get;
            set;
        }

        [Inject]
        public TargetHierarchyMap ShipRegistry
        {
            private get;
            set;
        }

        [Inject]
        public CubePrefabProvider BlockLookup
        {
            private get;
            set;
        }

        [Inject]
        public Simulation.StopNanoBeamObservable StopNanoBeamSignal
        {
            private get;
            set;
        }
        #endregion
    }

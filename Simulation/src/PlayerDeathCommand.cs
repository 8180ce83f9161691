/*
 * A command that replaces the figure stored for an owner and starts a lift from the old figure's
 * physical state. Inject stores the command data, and the Svelto container fills the services
 * through the Inject-marked properties. Execute reads the old figure's rigidbody state, runs
 * ApplyLayoutCommand, stores the new figure id, removes the owner's effect target and then calls
 * BeginLift. A score pair is raised afterwards only when IsLeftChild is false.
 */
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

internal sealed class PlayerDeathCommand : IInjectableCommand<CommandData2>, ICommand
{
    private CommandData2 _command;

    private TargetHierarchyMap _players;

    private TargetRegistry2 _effects;

    private RigidbodyRegistry _physics;

    private TargetRegistry _colliders;

    private PhysicsEngine _events;

    private GameEventHub _scores;

    private CommandFactory2 _commands;

    [Inject]
    public TargetHierarchyMap Players
    {
        private get
        {
            return this._players;
        }
        set
        {
            this._players = value;
        }
    }
    [Inject]
    public TargetRegistry2 Effects
    {
        private get
        {
            return this._effects;
        }
        set
        {
            this._effects = value;
        }
    }
    [Inject]
    public RigidbodyRegistry Physics
    {
        private get
        {
            return this._physics;
        }
        set
        {
            this._physics = value;
        }
    }
    [Inject]
    public TargetRegistry Colliders
    {
        private get
        {
            return this._colliders;
        }
        set
        {
            this._colliders = value;
        }
    }

    [Inject]
    internal PhysicsEngine Events
    {
        private get
        {
            return this._events;
        }
        set
        {
            this._events = value;
        }
    }

    [Inject]
    public GameEventHub Scores
    {
        private get
        {
            return this._scores;
        }
        set
        {
            this._scores = value;
        }
    }

    [Inject]
    public CommandFactory2 Commands
    {
        private get
        {
            return this._commands;
        }
        set
        {
            this._commands = value;
        }
    }

    /// <summary>
    /// Keeps the data for the next Execute and returns this instance so the call can chain into
    /// Execute. Execute reads _command without a null check, so Inject must run first.
    /// </summary>
    public ICommand Inject(CommandData2 command)
    {
        this._command = command;
        return this;
    }

    public void Execute()
    {
        int figureOwner = this._command.playerID;
        int figureID = this._command.figureID;
        
        // The id stored for the owner may differ from figureID in the command data, and this
        // stored id is the one that selects the rigidbody.
        int realFigureID = this.Players.GetStored(TargetType.Player, figureOwner);
        Rigidbody figureRigidbody = this.Physics.Get(TargetType.Player, realFigureID);
        
        // Vector3 and Quaternion are structs, so these are copies taken before the layout command
        // runs. Later changes to the rigidbody do not alter the state passed to BeginLift.
        Vector3 position = figureRigidbody.worldCenterOfMass;
        Quaternion rotation = figureRigidbody.rotation;
        
        Vector3 velocity = figureRigidbody.velocity;
        Vector3 angularVelocity = figureRigidbody.angularVelocity;

        this.Commands.
        Build<ApplyLayoutCommand>().
       Inject(figureOwner).
        Execute();

        // From here on the owner maps to the command's figureID rather than to the id read above.
        this.Players.SetStored(TargetType.Player, figureOwner, figureID);

        this.Effects.RemoveTarget(TargetType.Player, figureOwner);

        this.Events.BeginLift(new MachineStateData(position, rotation, figureOwner, velocity, angularVelocity));

        if (!TargetHierarchyMap.IsLeftChild(figureOwner, figureID))
        {
            this.Scores.RaisePair(figureOwner, figureID);
        }
    }
}

/*
 * Decodes a player's rigid-body snapshot from a byte message and appends it to that player's
 * history ring buffer. A message is one player-id byte followed by the encoded state. The two
 * registries decide whether the id is accepted, the hierarchy map turns the id into a buffer slot,
 * and the pending queues hold one buffer for each slot. All four dependencies must be injected
 * before ReceiveSnapshot is called.
 */
using Svelto.IoC;

internal sealed class PlayerStateReceiver
{
    private TargetRegistry targetRegistry;
    private TargetHierarchyMap slotResolver;
    private TargetRegistry2 targetValidator;
    private PendingQueues snapshotStorage;

    [Inject]
    public TargetRegistry TargetRegistry
    {
        private get { return targetRegistry; }
        set { targetRegistry = value; }
    }

    [Inject]
    public TargetHierarchyMap SlotResolver
    {
        private get { return slotResolver; }
        set { slotResolver = value; }
    }

    [Inject]
    public TargetRegistry2 TargetValidator
    {
        private get { return targetValidator; }
        set { targetValidator = value; }
    }

    [Inject]
    public PendingQueues SnapshotStorage
    {
        private get { return snapshotStorage; }
        set { snapshotStorage = value; }
    }

    public void ReceiveSnapshot(byte[] data)
    {
        using (var ms = new System.IO.MemoryStream(data)) {
            using (var reader = new System.IO.BinaryReader(ms)) {
                int playerId = reader.ReadByte();
                // The number of bytes read here is whatever GetFormatVersion returns.
                NetworkRigidbodyState state = new NetworkRigidbodyState(reader.ReadBytes(NetworkRigidbodyState.GetFormatVersion()));
                BodyState bodyState = new BodyState();
                bodyState.velocity = state.position;

                // The snapshot is kept only when TargetRegistry's IsPlayer is false for the id and
                // TargetValidator holds it; every other message is decoded and dropped.
                if (!TargetRegistry.IsPlayer(TargetType.Player, playerId) && TargetValidator.ContainsTarget(TargetType.Player, playerId))
                {
                    PlayerPhysicsHistory history = new PlayerPhysicsHistory(1, bodyState);
                    PlayerPhysicsHistory.BodySnapshot snapshot = history.Snapshots[0];
                    snapshot.WorldCenterOfMass = state.motion.WorldCenterOfMass;
                    snapshot.Rotation = state.motion.Rotation;
                    snapshot.AngularVelocity = state.motion.AngularVelocity;
                    history.timeStamp = state.elapsedTime;

                    int slot = SlotResolver.GetStored(TargetType.Player, playerId);
                    PlayerHistoryBuffer<PlayerPhysicsHistory> buffer = SnapshotStorage.GetChannelQueue(slot);
                    int capacity = buffer.Capacity();
                    // Adding capacity keeps the modulus non-negative: with capacity 8 and
                    // WriteIndex 0 this gives (0 - 1 + 8) % 8 = 7, the newest entry.
                    int lastIndex = (buffer.WriteIndex() - 1 + capacity) % capacity;
                    PlayerPhysicsHistory last = buffer.Get(lastIndex);
                    // Older or equal timestamps are discarded so the buffer stays in time order; a
                    // negative timestamp on the newest entry always lets the push through.
                    if (state.elapsedTime > last.timeStamp || last.timeStamp < 0f)
                    {
                        buffer.Push(history);
                    }
                }
            }
        }
    }
}

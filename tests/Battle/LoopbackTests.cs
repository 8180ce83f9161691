using Svelto.Command;
using Svelto.Command.Dispatcher;
using Xunit;

namespace Tests.Battle
{
    /// <summary>
    /// The practice battle's network is a loopback on this machine: connecting raises the
    /// room-connected event on the battle's own server side, which sends it to the client, where the
    /// command the battle registered for it runs with the received payload.
    /// </summary>
    public class LoopbackTests
    {
        sealed class RecordingCommand : IInjectableCommand
        {
            public object received;
            public int runs;

            public ICommand Inject(object dependency)
            {
                received = dependency;
                return this;
            }

            public void Execute()
            {
                runs++;
            }
        }

        [Fact]
        public void ConnectingDeliversTheRoomConnectedEventToTheClientCommand()
        {
            var server = new NetworkSessionImpl();
            var client = new NetworkEventDispatcher4();
            server.Client = client;
            client.EventSender = server;
            client.Serializer = new ObjectIdRegistry();
            var onConnectedToRoom = new RecordingCommand();
            client.RegisterCommand<ValueSerializer>(NetworkEvents.NetworkEvent.OnConnectedToRoom, onConnectedToRoom);

            new NetworkConnectionHandler(new CommandRegistry(), server).Connect(string.Empty, 0);

            Assert.Equal(1, onConnectedToRoom.runs);
            Assert.Equal(255, ((ValueSerializer)onConnectedToRoom.received).Value);
        }

        [Fact]
        public void AnEventTheClientSendsRunsTheServerCommandWithItsPayload()
        {
            var server = new NetworkSessionImpl();
            var client = new NetworkEventDispatcher4();
            server.Client = client;
            client.EventSender = server;
            client.Serializer = new ObjectIdRegistry();
            var onRequestFirstSpotting = new RecordingCommand();
            server.RegisterCommand<SmallIntPayload>(NetworkEvents.NetworkEvent.RequestFirstSpotting, onRequestFirstSpotting);

            client.SendEvent(NetworkEvents.NetworkEvent.RequestFirstSpotting, new SmallIntPayload(7));

            Assert.Equal(1, onRequestFirstSpotting.runs);
            Assert.Equal(7, ((SmallIntPayload)onRequestFirstSpotting.received).GetValue());
        }

        sealed class PayloadCommand : IInjectableCommand<object>
        {
            public object received;

            public ICommand Inject(object dependency)
            {
                received = dependency;
                return this;
            }

            public void Execute()
            {
            }
        }

        [Fact]
        public void AHandlerDeclaredOnlyAsAnInjectableCommandGetsThePayload()
        {
            var server = new NetworkSessionImpl();
            var client = new NetworkEventDispatcher4();
            server.Client = client;
            client.EventSender = server;
            client.Serializer = new ObjectIdRegistry();
            var onRequestFirstSpotting = new PayloadCommand();
            server.RegisterCommand<SmallIntPayload>(NetworkEvents.NetworkEvent.RequestFirstSpotting, onRequestFirstSpotting);

            client.SendEvent(NetworkEvents.NetworkEvent.RequestFirstSpotting, new SmallIntPayload(9));

            Assert.Equal(9, ((SmallIntPayload)onRequestFirstSpotting.received).GetValue());
        }
    }
}

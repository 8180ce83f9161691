using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Svelto.ServiceLayer;
using UnityEngine;
using Xunit;

// The service layer (everything that loads or saves through the game's services): a
// request made by its factory goes over its service's connection to the game-services stand-in and
// its answer comes back to the caller, on the main thread, through the engine's frames.
namespace Tests.Services
{
public class ServiceLayerTests : IDisposable
{
    public ServiceLayerTests()
    {
        GameServicesServer.Start();
        GameConnections.Renew();
    }

    public void Dispose()
    {
        GameConnections.CloseAll();
    }

    static void RunUntil(Func<bool> done)
    {
        Assert.True(Frames.RunUntil(done, 10), "no answer from the game services");
    }

    [Fact]
    public void ErrorCodeOfTheAnswerReachesTheFailureAnswer()
    {
        SaveDataServiceRequest request = new SaveDataServiceRequest();
        request.Inject(new byte[0]);
        bool succeeded = false;
        ServiceBehaviour failure = null;
        request.SetAnswer(new ServiceAnswer(() => succeeded = true, behaviour => failure = behaviour)).Execute();

        RunUntil(() => succeeded || failure != null);
        Assert.False(succeeded);
        Assert.Equal((short)global::Services.Web.Photon.WebServicesErrorCode.EACValidationFailed, ((ResponseData)failure).GetLevel());
    }

    [Fact]
    public void ChatListRequestIsAnsweredFromThePlayersAccount()
    {
        PlayerEvriVexServer.Start();
        string user = "chat-list-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Tests.Garage.GaragePlayer.SignIn(user);
        typeof(ConnectionBase).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(SessionManager.GetInstance(), null);
        GameServicesServer.State.AccountOf(user).ChatList.Add("listed-friend");
        IList<string> names = null;
        ServiceBehaviour failure = null;
        ((IServiceRequestFactory)new ServerRequestFactory()).Create<CubeListRequest>()
            .SetAnswer(new ServiceAnswer<IList<string>>(list => names = list, behaviour => failure = behaviour)).Execute();

        RunUntil(() => names != null || failure != null);
        Assert.Equal(new[] { "listed-friend" }, names);
    }
}
}

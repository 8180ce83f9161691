using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Social
{
    // The garage scene as a log-in reaches it: the player logs in on the log-in scene, which loads the garage with
    // the objects the scene holds (GameScenes), whose context builds the garage root (MainLevel); the
    // social tests act through the scene's objects and that root's container. The game's service connections are
    // made once a program, under the name of the player then logged in: they are dropped first, so that the game
    // makes them again under this player's name, and so are the caller's roles, the chat settings, the local
    // player's name and the time of the last line sent (the engine's clock starts again) the game keeps.
    static class GarageScene
    {
        public static MainLevel Enter(string user)
        {
            Start();
            return LogIn(user);
        }

        /// <summary>
        /// The servers and a fresh engine, before the log-in: a test may put the game's files in place here.
        /// </summary>
        public static void Start()
        {
            Tests.Garage.GarageLogIn.Start();
        }

        public static MainLevel LogIn(string user)
        {
            Forget();
            Tests.Garage.GarageLogIn.LogIn(user);
            return Root();
        }

        /// <summary>
        /// The player logs in until the garage's context wakes, before the garage's services have connected.
        /// </summary>
        public static MainLevel LogInUntilTheGarageWakes(string user)
        {
            Forget();
            Tests.Garage.GarageLogIn.LogInUntilTheGarageWakes(user);
            return Root();
        }

        static void Forget()
        {
            CachedGameData.lastState = null;
            CachedGameData.audioData = null;
            typeof(PlatoonController).GetField("cachedLocalUserName", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            typeof(ChatPermissions).GetField("lastSendTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, float.MinValue);
        }

        static MainLevel Root()
        {
            EditorContext context = UnityEngine.Object.FindObjectOfType<EditorContext>();
            return (MainLevel)typeof(UnityContext<MainLevel>).GetField("_applicationRoot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(context);
        }

        /// <summary>
        /// The garage's chat, once it has joined the server channel.
        /// </summary>
        public static ChatPresenterBase JoinedChat(MainLevel root)
        {
            ChatPresenterBase chat = root.container.Build<ChatPresenterBase>();
            Assert.True(Frames.RunUntil(() => chat.IsLoaded() && chat.HasChannelOfType(ChatChannelBase.ChatChannelType.Mothership), 20), "the garage's chat never joined the server channel");
            return chat;
        }

        /// <summary>
        /// The player clicks into the garage's chat line, types the text a moment later (as the player console does)
        /// and presses the Return key.
        /// </summary>
        public static void Say(string text)
        {
            ChatInput line = Find<HUDChatWidget>().editText;
            UIStandIn.Select(line.gameObject);
            EngineHost.RunFrames(5);
            UIStandIn.Type(line, text);
            EngineHost.SetKey(KeyCode.Return, true);
            EngineHost.RunFrames(1);
            EngineHost.SetKey(KeyCode.Return, false);
            EngineHost.RunFrames(1);
        }

        /// <summary>
        /// The lines the garage's chat shows.
        /// </summary>
        public static string[] Shown()
        {
            return Find<HUDChatWidget>().serverText.Select(l => l.text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
        }

        /// <summary>
        /// The player presses the key (an input axis by its name) for a frame.
        /// </summary>
        public static void Press(string key)
        {
            EngineHost.SetAxis(key, 1);
            EngineHost.RunFrames(1);
            EngineHost.SetAxis(key, 0);
            EngineHost.RunFrames(1);
        }

        /// <summary>
        /// The player presses the social key, which opens the garage's social screen (its friends tab on), once the
        /// garage has opened and let the keys in.
        /// </summary>
        public static void OpenSocialScreen()
        {
            Tests.Garage.GarageRoot.WaitUntilOpen();
            Press(ResourceStrings.Lookup(-700118379));
            Assert.True(Find<global::Social>().gameObject.activeInHierarchy, "the social key did not open the social screen");
        }

        /// <summary>
        /// The scene's object of the type, shown or hidden.
        /// </summary>
        public static T Find<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectOfType<EditorContext>().GetComponentsInChildren<T>(true)[0];
        }

        /// <summary>
        /// The player clicks the shown row of the player named until the menu it opens offers the item (the row's
        /// menu follows the server's pushes), then the item.
        /// </summary>
        public static void ClickMenuItem(string player, string item)
        {
            Assert.True(Frames.RunUntil(() =>
            {
                UIStandIn.Click(GameObject.Find(player));
                EngineHost.RunFrames(1);
                return GameObject.Find("menu/" + item) != null;
            }, 10), player + "'s menu never offered " + item);
            UIStandIn.Click(GameObject.Find("menu/" + item));
        }

        /// <summary>
        /// The scene's button under the panel that sends the signal to it when clicked.
        /// </summary>
        public static GameObject Button(Component panel, ButtonType signal)
        {
            foreach (UIGenericButtonBroadcaster button in panel.GetComponentsInChildren<UIGenericButtonBroadcaster>(true))
            {
                if (button.listener == panel.transform && button.buttonType == signal) return button.gameObject;
            }
            Assert.Fail(panel.name + " has no button for " + signal);
            return null;
        }
    }
}

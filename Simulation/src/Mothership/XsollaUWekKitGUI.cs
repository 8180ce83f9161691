/*
 * Shows a payment web page in a centered window and refreshes the premium currency balance when
 * the window closes. The first OnGUI call with no view shows a loading icon, creates the web view
 * and asks PaymentService for the page URL. On success the page is loaded and the starting hard
 * currency balance is recorded; on failure a reusable error dialogue is shown. Later OnGUI calls
 * size and draw the view and pass input to it. OnDisable tears everything down and clears the
 * view, so enabling the window again rebuilds it from the start.
 */
namespace Mothership
{
    using Assets.Scripts.Services.Payments;
    using Authentication;
    using Svelto.Factories;
    using Svelto.IoC;
    using Svelto.Tasks;
    using UnityEngine;

    internal class XsollaUWekKitGUI : MonoBehaviour
    {
        private const int MINIMUM_DESIRED_WIDTH = 700;
        private const int MINIMUM_DESIRED_HEIGHT = 700;
        private const double EIGHTY_PERCENT = 0.8;
        /// <summary>
        /// Hard currency balance captured when the page URL arrives; OnDisable compares the
        /// refreshed balance against it.
        /// </summary>
        private uint _startGCBalance;
        private UWKWebView _view;

        private GenericErrorDialogue _error;
        private GameObject _loadingIcon;

        private ITaskRoutine _serviceRequest;
        /// <summary>
        /// When false, the page is still drawn, but mouse and key input are not passed to it.
        /// </summary>
        public bool HasFocus = true;

        [Inject]
        public BalanceRefreshTicker balanceRefresher { protected get; set; }

        [Inject]
        public IWallet wallet { protected get; set; }

        [Inject]
        public CreditsScreen galaxyCashDisplay { get; set; }

        [Inject]
        public GuiScreenManager guiInputController { get; set; }
        [Inject]
        public IGameObjectFactory gameObjectFactory { private get; set; }
        
        /// <summary>
        ///     Draws the web view and forwards input to it; opens the store page when no view exists yet.
        /// </summary>
        public void OnGUI()
        {
            if (_view != null && _view.Visible())
            {
                // Calculate the size for the window.
                int width = Width();
                // On a 1920x1080 screen both come out as 864, so the page is an 864 by 864 square.
                int height = Height();
                // Set the current size of the page
                _view.SetCurrentSize(width, height);
                // calculate the posion on the screen to display the view
                int startx = (Screen.width - width) / 2;
                // Centers the window: with an 864 square on 1920x1080, startx is 528 and starty is
                // 108.
                int starty = (Screen.height - height) / 2;
                // Draw the page
                var pageposition = new Rect(startx, starty, width, height);
                _view.DrawTexture(pageposition, true);

                if (HasFocus)
                {
                    // Find the position of the mouse.
                    Vector3 pos = Input.mousePosition;
                    // Normalize the position of the mouse to the plane.
                    pos.y = Screen.height - pos.y;
                    // Input.mousePosition has its origin at the bottom left, while the GUI rect
                    // starts at the top left. So y is flipped first, and then the window offset is
                    // subtracted, giving coordinates relative to the page's own corner.
                    pos.x -= startx;
                    pos.y -= starty;
                    // Send the mouse information to the plugin.
                    _view.ProcessMouse(pos);

                    // if the event is key, pass it to the plugin
                    if (Event.current.isKey)
                    {
                        _view.ProcessKeyboard(Event.current);
                    }
                }
            }

            // The view is assigned straight away below, so this setup runs only once per enable.
            // After OnDisable clears the view, the next OnGUI runs it again.
            if (_view == null)
            {
                _loadingIcon = gameObjectFactory.Build(ResourcePaths.GalaxyCash.LOADING_SCREEN_ICON_PATH);
                _loadingIcon.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.REGION_MENUS + StringTableBase<StringTable>.WINDOW_INTRO_NONPURCHASE + StringTableBase<StringTable>.ELEMENT_MESSAGE);
                _loadingIcon.gameObject.SetActive(true);
                // Created with an empty URL; the real page is loaded only once the token request
                // succeeds.
                _view = UWKWebView.AddToGameObject(gameObject, string.Empty, 1024, 1024);
                bool online = SteamManager.GetInstance().IsSteamReady();
                // Outside Steam, the Steam ID is sent as 0 along with the offline flag. The first
                // callback receives the page URL and the second receives an error.
                _serviceRequest = new PaymentService().FetchToken(User.Instance().Username, online, online ? Steamworks.SteamUser.GetSteamID().m_SteamID : 0, GA.SettingsGA.Build, (target, url) =>
                    {
                        // The snapshot is taken before the page loads, so a purchase made in it
                        // shows up later as a higher balance.
                        _startGCBalance = wallet.GetCurrentBalance().hardCurrency;
                        balanceRefresher.RegisterCallbacks(null, null);
                        _view.LoadURL(url);
                        // The loading icon stays visible until the view reports a URL change.
                        _view.URLChanged += (view, openingUrl) =>
                        {
                            _loadingIcon.gameObject.SetActive(false);
                        };
                    },
                                                                    ex =>
                                                                        {
                                                                            _loadingIcon.gameObject.SetActive(false);
                                                                            // The error dialogue is built on the first failure
                                                                            // and reused by later ones; its OK button closes it.
                                                                            if (_error == null)
                                                                            {
                                                                                _error = gameObjectFactory.Build(ResourcePaths.GalaxyCash.SHOP_DOWN_DIALOGUE_PATH).GetComponent<GenericErrorDialogue>();
                                                                            }

                                                                            _error.Open(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.REGION_MENUS + StringTableBase<StringTable>.WINDOW_PANEL_ERROR_CHECKOUT + StringTableBase<StringTable>.ELEMENT_SUB_HEADING), StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.REGION_MENUS + StringTableBase<StringTable>.WINDOW_PANEL_ERROR_CHECKOUT + StringTableBase<StringTable>.ELEMENT_MESSAGE), StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.REGION_MENUS + StringTableBase<StringTable>.WINDOW_PANEL_ERROR_CHECKOUT + StringTableBase<StringTable>.ELEMENT_OK), _error.Close));
                                                                        });
            }
        }

        /// <summary>
        ///     Calculate the maximum allowed height from the screen height.
        /// </summary>
        /// <returns>The height to draw the view window.</returns>
        private static int Height()
        {
            // 80% of the screen height, truncated. 1080 gives 864; 720 gives 576, which is raised
            // to 700; 600 gives 480, which is raised to 700 and then cut back to 600.
            var height = (int)(Screen.height * EIGHTY_PERCENT);

            if (height < MINIMUM_DESIRED_HEIGHT)
            {
                //If smaller than minimum, set height to minimum 
                height = MINIMUM_DESIRED_HEIGHT;
            }

            if (height > Screen.height)
            {
                // If our desired height is still larger than the screen set height to screen size
                height = Screen.height;
            }

            return height;
        }

        /// <summary>
        ///     Calculate the maximum allowed width from the screen width.
        /// </summary>
        /// <returns>The width to draw the view window.</returns>
        private static int Width()
        {
            // A square layout is preferred, so use the height value
            int width = Height();

            // Height already returns at least 700 unless the screen is shorter, so this only
            // raises width on short screens: a 600-high screen gives 600, and width becomes 700.
            if (width < MINIMUM_DESIRED_WIDTH)
            {
                // If its smaller then the minimum, clamp to width at minimum.
                width = MINIMUM_DESIRED_WIDTH;
            }

            // An 800 by 1080 screen gives a height of 864, and width is cut from 864 to 800.
            if (width > Screen.width)
            {
                //If the desired width is larger than the screen, clamp to screen.
                width = Screen.width;
            }

            return width;
        }

        /// <summary>
        /// Asks for a fresh balance. If it has not risen above the snapshot taken when the page
        /// loaded, RegisterCallbacks is called with nulls again.
        /// </summary>
        public void OnDisable()
        {
            _loadingIcon.gameObject.SetActive(false);
            balanceRefresher.RefreshBalance(()=>
                {
                    if (wallet.GetCurrentBalance().hardCurrency <= _startGCBalance)
                    {
                        balanceRefresher.RegisterCallbacks(null, null);
                    }
                });
           
            // Stops the pending token request before the view it would load into is destroyed.
            _serviceRequest.Stop();
            Destroy(_view);
            // Clearing the field makes the next OnGUI after re-enabling rebuild the view and
            // request a new token.
            _view = null;
            Destroy(FindObjectOfType<UWKCore>().gameObject);
        }
    }
}

/*
 * Builds and maintains the garage's hexagonal tech-tree grid. Once injection finishes, it loads
 * three things in parallel: the tree data, the unlocked-items data and the first player level. It
 * then places one widget per node and a filler hex in every empty cell of the nodes' bounding box,
 * spreading that work across frames. CalculateLocalPos maps grid coordinates to local positions,
 * and RetrieveTechTreeItem runs that mapping in reverse to find which widget a touch hits. _layout
 * holds the widgets by coordinate and _playerLevelValue holds the latest level; every level
 * change, refresh or tap rewrites the affected widgets' lock state from those two.
 */
using Svelto.Factories;
using Svelto.Tasks;
using Svelto.DataStructures;
using UnityEngine;

namespace Mothership
{
    public sealed partial class TechTreeLayout : MonoBehaviour, IDependencyAware, IHandleMouseWheel, IInputComponent, Svelto.ES.Legacy.IComponent, Svelto.SignalChain.IChainListener
    {
        /// <summary>
        /// Longest stretch, in seconds, the build coroutine runs before yielding to the next frame.
        /// It is used while the tree is shown, so the tree appears sooner at the cost of frame
        /// rate.
        /// </summary>
        const float YIELD_TIME_FAST_TREE_BUILD = 0.065f;
        /// <summary>
        /// Slice used before the tree is first shown and again after OnDisable, so building in the
        /// background costs little per frame.
        /// </summary>
        const float YIELD_TIME_SLOW_TREE_BUILD = 0.015f; //target FPS is 66.666... (15ms per frame)
        /// <summary>
        /// tan 60°, which equals √3; it sets the row spacing and the slope of the slanted hex edges
        /// in the hit tests.
        /// </summary>
        const float TAN_60 = 1.732050807f;
        const float SQRT_3 = 1.732050807f;


        public GameObject cubeWidget;		// widget prefab
        public GameObject panel;				// hexes are placed on this panel
        public GameObject deadHexTemplate;	// dead hex prefab
        public GameObject startHexTemplate;	// start hex prefab

        /// <summary>
        /// Half of this sprite's width becomes the hex radius r that all grid spacing derives from.
        /// </summary>
        public UISprite hexagonRadiusSprite;
        /// <summary>
        /// Half of this sprite's width is the radius of the inner hexagon a touch must land in to
        /// select a widget.
        /// </summary>
        public UISprite hexagonSensibleAreaSprite;

        // zones of hexes
        UIPanel _panel;

        // radius of hexagon in pixels
        float _hexRadius;

        // distance between horizontal(hSpacing) and vertical(vSpacing) centers of nearby hexes in pixels
        float _hSpacing;
        float _vSpacing;

        // radio of acceptable touch area for hex
        float _hexSensitiveAreaRadius;

        GameObject _loadingIcon;

        // center hex
        GameObject _startHexagon;

        // < hex coordinates, hex gameObject >
        System.Collections.Generic.Dictionary<Int3, GameObject> _layout;

        /// <summary>
        /// Scale applied to grid positions when mapping touches; the zoom buttons only pick values
        /// from _zoomValues.
        /// </summary>
        float _zoom = 1f;
        float[] _zoomValues = new float[] { 0.5f, 0.7f, 1f };
        /// <summary>
        /// Index into _zoomValues; Awake sets it to the last entry (1, full size), and the zoom
        /// handlers clamp it to the array bounds.
        /// </summary>
        int _curZoomLevelIndex = -1;

        /// <summary>
        /// Set only when the build coroutine finishes; until then zoom input is ignored and
        /// ShowTechTree shows the loading icon.
        /// </summary>
        bool _isBuilt;
        float _buildTreeYieldTime = YIELD_TIME_SLOW_TREE_BUILD;

        /// <summary>
        /// Level that UpdateHexState compares with each node's required level; written by the level
        /// callbacks and by PlayerLevelWaitTask.
        /// </summary>
        uint _playerLevelValue;

        [Svelto.IoC.Inject]
        internal ICubeCatalog cubeCatalog { private get; set; }

        [Svelto.IoC.Inject]
        internal ICubeTypeCatalog techTreeData { private get; set; }

        [Svelto.IoC.Inject]
        internal IUnlockedItemsData unlockedItemsData { private get; set; }

        [Svelto.IoC.Inject]
        internal IGameObjectFactory gameObjectFactory { private get; set; }

        [Svelto.IoC.Inject]
        internal NameCatalog specialItems { private get; set; }

        [Svelto.IoC.Inject]
        internal IPlayerLevel playerLevel { private get; set; }

        /// <summary>
        /// Registers for level changes and starts three loads together. HandleTechTreeDataReady,
        /// and so the build, runs only after the tree data, the unlocked items and the first level
        /// event have all completed.
        /// </summary>
        void IDependencyAware.OnDependenciesInjected()
        {
            playerLevel.OnPlayerLevelChangedAfterLoading(HandleOnPlayerLevelUpdated);
            playerLevel.OnPlayerLevelChanged(HandleOnPlayerLevelUpdated);

            _layout = new System.Collections.Generic.Dictionary<Int3, GameObject>();

            //we want to start the load of the tech tree data before we are dependent on it being loaded (on show for this)
            //we run the load tasks in parallel while we will load other things
            var ptc = new ParallelTaskCollection();
            ptc.Add(techTreeData.GetRequest() as ITask);
            ptc.Add(unlockedItemsData.CreateLoadDataServiceRequest() as ITask);
            // Completes on the next player-level change and stores that level, so the first layout
            // already has the right lock states.
            ptc.Add(new PlayerLevelWaitTask(playerLevel, this));
            ptc.onComplete += HandleTechTreeDataReady;
            
            TaskRunner.Instance.Run(ptc.GetEnumerator(), true);
        }

        /// <summary>
        /// Reloads the unlocked-items data and recomputes every placed widget's state only once the
        /// reload calls back.
        /// </summary>
        internal void RefreshTechTree()
        {
            unlockedItemsData.Refresh(() =>
            {
                RefreshAllNodesState();
            });
        }

        /// <summary>
        /// Before the layout is built this only stores the level, because RefreshAllNodesState
        /// finds no widgets yet.
        /// </summary>
        void HandleOnPlayerLevelUpdated(uint playerLevel)
        {
            _playerLevelValue = playerLevel;
            RefreshAllNodesState();
        }

        /// <summary>
        /// Positive deltas zoom in, negative ones zoom out and zero does nothing. Each event moves
        /// at most one zoom level, however large the delta.
        /// </summary>
        public void HandleWheel(float delta)
        {
            if (delta > 0f)
            {
                HandleZoomInButton();
            }
            else if (delta < 0f)
            {
                HandleZoomOutButton();
            }
        }

        /// <summary>
        /// Zoom buttons step the zoom level. A tapped cube widget has its own state and its graph
        /// neighbours' states recomputed from _playerLevelValue.
        /// </summary>
        public void Listen(object value)
        {
            if (value is ButtonType)
            {
                ButtonType buttonType = (ButtonType)value;
                switch (buttonType)
                {
                case ButtonType.ZoomInHexTechMap:
                    HandleZoomInButton();
                    break;

                case ButtonType.ZoomOutHexTechMap:
                    HandleZoomOutButton();
                    break;
                }
            }
            else if(value is TechTreeCubeButton)
            {
                //either selected or deselected, get the data for the origin element
                var tappedButton = value as TechTreeCubeButton;
                var srcNode = techTreeData.GetCubeType(tappedButton.type);
				
				//update the state of the persistent object
                UpdateHexState(srcNode, tappedButton.gameObject);
			
				//update the adjacent elements to the data for the origin that changed
				foreach(var adjElement in srcNode.adjacents)
				{
					// adjacents only ever holds non-dead nodes, and the build puts each of them
					// into _layout under its position.
					UpdateHexState(adjElement, _layout[adjElement.Location2d]);
				}
            }
        }

        /// <summary>
        /// Unregisters both level callbacks so the player-level service stops calling into a
        /// destroyed layout.
        /// </summary>
        void OnDestroy()
        {
            playerLevel.UnregisterOnPlayerLevelChangedAfterLoading(HandleOnPlayerLevelUpdated);
            playerLevel.UnregisterOnPlayerLevelChanged(HandleOnPlayerLevelUpdated);
        }

        void Awake()
        {
            _panel = panel.GetComponent<UIPanel>();

            _hexRadius = hexagonRadiusSprite.width * 0.5f;

            // With radius r, columns are 1.5r apart and rows √3·r apart, as for flat-topped hexes
            // sharing edges; r = 50 gives 75 and about 86.6 pixels.
            _hSpacing = 1.5f * _hexRadius;
            _vSpacing = TAN_60 * _hexRadius;

            // Starts at the largest zoom value, matching _zoom's initial 1.
            _curZoomLevelIndex = _zoomValues.Length - 1;

            _hexSensitiveAreaRadius = hexagonSensibleAreaSprite.width * 0.5f;
        }

        void OnDisable()
        {
            // Falls back to the short slice, so a build still running while hidden costs little
            // per frame.
            _buildTreeYieldTime = YIELD_TIME_SLOW_TREE_BUILD;

            if (_loadingIcon)
            {
                _loadingIcon.SetActive(false);
            }
        }

        void Start()
        {
            // The widget template is only cloned and is never shown itself.
            cubeWidget.SetActive(false);
        }
        /// <summary>
        /// Switches the build to the long time slice. Until the build is done it shows a loading
        /// icon, created once and reused; once built, it just refreshes the scroll view.
        /// </summary>
        public void ShowTechTree()
        {
            _buildTreeYieldTime = YIELD_TIME_FAST_TREE_BUILD;

            if (!_isBuilt)
            {
                if (_loadingIcon == null)
                {
                    _loadingIcon = gameObjectFactory.Build(GameResources.LoadingUI);
                    _loadingIcon.name = "LoadingIcon";
                    _loadingIcon.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(StringKey.GARAGE_CUBE_PANEL_LOADING_TXT);
                }
                _loadingIcon.SetActive(true);
            }
            else
            {
                UpdateSlider();
            }

        }

        // get HexWidget under hex
        public bool RetrieveTechTreeItem(Vector3 hexagonPointInWorldCords, out TechTreeCubeButton item)
        {
            // Returns false with a null item when the point is outside the panel rectangle, falls
            // on an empty or filler cell, or lands near a hex rim. Radius and spacing are scaled
            // so the test follows the current zoom.
            item = null;

            int x, y;

            float hexRadius = _hexRadius * _zoom;
            float vSpacing = _vSpacing * _zoom;
            // In NGUI, corner 0 is bottom-left and corner 2 is top-right; together they bound the
            // inclusive test below.
            Vector3[] corners = _panel.worldCorners;
            Vector3 diffVector = transform.InverseTransformPoint(hexagonPointInWorldCords); // local position of hex

            if (!(hexagonPointInWorldCords.x < corners[0].x) && !(hexagonPointInWorldCords.x > corners[2].x)
                && !(hexagonPointInWorldCords.y < corners[0].y) && !(hexagonPointInWorldCords.y > corners[2].y))
            {
                diffVector -= _startHexagon.transform.localPosition; // make it relative to startHexagon position

                // convert hex position into node position
                float hSpacing = 1.5f * hexRadius;

                // calculate approximate position in grid
                float remainderX = diffVector.x < 0 ? hexRadius : -hexRadius * 0.5f;
                // Column c owns local x in (1.5rc − r/2, 1.5rc + r]. The offset depends on the
                // sign because the int cast truncates toward zero, and only the right-hand zigzag
                // strip stays ambiguous. Example with r = 50 and point (80, −10): (80 + 25) / 75 =
                // 1.4 gives column 1.
                x = (int)((diffVector.x - remainderX) / hSpacing);

                // The sign-dependent half row offsets truncation toward zero, and odd columns,
                // which sit half a row higher, get an extra half row. In the example, (−10 − 86.6)
                // / 86.6 ≈ −1.1 truncates to −1 and negates to row 1.
                float remainderY = diffVector.y < 0 ? vSpacing * 0.5f : -vSpacing * 0.5f;
                remainderY += (x & 1) != 0 ? vSpacing * 0.5f : 0;
                y = -(int)((diffVector.y - remainderY) / vSpacing);

                // process mask
                Vector3 lp = diffVector - CalculateLocalPos(new Int3(x, y, 0)) * _zoom;
                // lp is the point relative to the guessed hex's centre. Below the lower-right edge
                // (the line through (r, 0) and (r/2, −√3·r/2)) it belongs to the neighbour
                // down-right, one row lower only from an even column. In the example lp = (5,
                // 33.3) is inside, so (1, 1) stands.
                if (lp.y < lp.x * TAN_60 - TAN_60 * hexRadius)
                {
                    if ((x & 1) == 0)
                    {
                        y += 1;
                    }
                    x += 1;
                }

                // Above the upper-right edge, the point belongs to the neighbour up-right, which
                // is one row higher only from an odd column.
                if (lp.y > -lp.x * TAN_60 + TAN_60 * hexRadius)
                {
                    if ((x & 1) == 1)
                    {
                        y -= 1;
                    }
                    x += 1;
                }


                // determine object in pos
                GameObject gObject = null;
                // _layout holds only node widgets, so hits on filler hexes or the start hex return
                // no item.
                if (_layout.TryGetValue(new Int3(x, y, 0), out gObject))
                {
                    // process mask again
                    float sensitiveArea = _hexSensitiveAreaRadius * _zoom;
                    float height = TAN_60 * _hexSensitiveAreaRadius * _zoom;

                    lp = diffVector - CalculateLocalPos(new Int3(x, y, 0)) * _zoom;
                    if (!(lp.y > height * 0.5f) && !(lp.y < -height * 0.5f) &&
                        !(lp.y < lp.x * TAN_60 - TAN_60 * sensitiveArea) && !(lp.y < -lp.x * TAN_60 - TAN_60 * sensitiveArea) &&
                        !(lp.y > -lp.x * TAN_60 + TAN_60 * sensitiveArea) && !(lp.y > lp.x * TAN_60 + TAN_60 * sensitiveArea))
                    {
                        item = gObject.GetComponent<TechTreeCubeButton>();
                    }
                }
            }

            return item != null;
        }

        void RefreshAllNodesState()
        {
            //refresh state of all contained cubes
            System.Collections.Generic.Dictionary<Int3, GameObject>.Enumerator enm = _layout.GetEnumerator();
            while (enm.MoveNext())
            {
                GameObject containerObj = enm.Current.Value;
                TechTreeCubeButton tt = containerObj.GetComponent<TechTreeCubeButton>();
                CubeInfo curItemStructData = techTreeData.GetCubeType(tt.type);

                //update the state of the object
                UpdateHexState(curItemStructData, containerObj);

            }
        }

        /// <summary>
        /// Runs once all three parallel loads complete; the build runs as its own task so it can
        /// yield between frames.
        /// </summary>
        void HandleTechTreeDataReady()
        {
            //build layout in coroutine
            TaskRunner.Instance.Run(BuildTechTreeLayout(), true);
        }

        /// <summary>
        /// Records node bounds, creates the start hex at the origin, then walks every cell of the
        /// bounding box column by column. It places a widget for each node and a filler hex
        /// elsewhere, yielding whenever the current slice exceeds _buildTreeYieldTime. Finally it
        /// removes the loading icon and sets _isBuilt.
        /// </summary>
        System.Collections.IEnumerator BuildTechTreeLayout()
        {
            float start = Time.realtimeSinceStartup;

            //Iterate and build everything
            // determine boundary
            int leftBound = int.MaxValue,
                rightBound = int.MinValue,
                topBound = int.MaxValue,
                bottomBound = int.MinValue;

            //select bounds and fill graph
            System.Collections.Generic.List<CubeInfo> elements = techTreeData.GetAllCubeTypes();

            var _nodesByPosition = new System.Collections.Generic.Dictionary<Int3, CubeInfo>();

            foreach (var _node in elements)
            {
                // Dead nodes take no part in bounds, adjacency or widgets; their cells get filler
                // hexes only if they fall inside the other nodes' bounds.
                if (_node.isDeadHex) continue;

                Int3 hexPos = _node.Location2d;

                if (hexPos.x < leftBound)
                {
                    leftBound = hexPos.x;
                }

                if (hexPos.x > rightBound)
                {
                    rightBound = hexPos.x;
                }

                if (hexPos.y < topBound)
                {
                    topBound = hexPos.y;
                }

                if (hexPos.y > bottomBound)
                {
                    bottomBound = hexPos.y;
                }
                // Positions must be unique: a second node at the same cell makes Dictionary.Add
                // throw.
                _nodesByPosition.Add(hexPos, _node);
            }

            // Made before the cells, since RetrieveTechTreeItem measures from its position. If no
            // node survived, the bounds stay at int.MaxValue and int.MinValue, the loop below
            // never runs, and this hex is all that is placed.
            _startHexagon = CreateStartHexagon(new Int3(0, 0, 0));
            UpdateSlider();

            CubeInfo _currentNode = null;

            // populate generated and dead cells with hexes
            for (int x = leftBound; x < rightBound + 1; ++x)
            {
                for (int y = topBound; y < bottomBound + 1; ++y)
                {
                    if (_nodesByPosition.TryGetValue(new Int3(x, y, 0), out _currentNode))
                    {
                        // update adjacent cells list in node
                        FasterList<Int3> adjCells = GetAdjacentCells(_currentNode.Location2d);
                        FasterListEnumerator<Int3> enm = adjCells.GetEnumerator();
                        while (enm.MoveNext())
                        {
                            Int3 point = enm.Current;
                            CubeInfo _adjacentNode;
                            if (_nodesByPosition.TryGetValue(point, out _adjacentNode))
                                _currentNode.adjacents.Add(_adjacentNode);
                        }

                        GameObject hexElement = CreateHexElement(_currentNode);

                        //update elements initial state
                        UpdateHexState(_currentNode, hexElement);

                        _layout.Add(_currentNode.Location2d, hexElement);
                    }
                    else if (x != 0 || y != 0)
                    {
                        // The origin already holds the start hex, so it never gets a filler hex.
                        CreateDeadHex(new Int3(x, y, 0));
                    }

                    // Elapsed time is checked after every cell. With the 0.015 s slice, a cell
                    // ending 16 ms after the slice began causes a yield, and the clock restarts
                    // next frame.
                    if (Time.realtimeSinceStartup - start > _buildTreeYieldTime )
                    {
                        yield return null;
                        start = Time.realtimeSinceStartup;
                    }
                }
            }

            if (_loadingIcon != null)
            {
                Destroy(_loadingIcon);
                _loadingIcon = null;
            }

            _isBuilt = true;

            yield return null;
        }

        /// <summary>
        /// One list reused by every call: each call clears it, so callers must finish with a result
        /// before calling again.
        /// </summary>
        static FasterList<Int3> _adjacentCells = new FasterList<Int3>();

        // get positions of nodes those are adjacent to current one
        FasterList<Int3> GetAdjacentCells(Int3 hexPos)
        {
            // The cells above and below are neighbours, plus two per side whose rows depend on
            // column parity, because odd columns sit half a row higher. For (2, 3) the side
            // neighbours are (1, 3), (3, 3), (1, 4), (3, 4); for (1, 3) they are (0, 2), (2, 2),
            // (0, 3), (2, 3).
            _adjacentCells.Clear();
            _adjacentCells.Add(new Int3(hexPos.x, hexPos.y - 1, hexPos.z));
            _adjacentCells.Add(new Int3(hexPos.x, hexPos.y + 1, hexPos.z));
            if ((hexPos.x & 1) == 0)
            {
                _adjacentCells.Add(new Int3(hexPos.x - 1, hexPos.y, hexPos.z));
                _adjacentCells.Add(new Int3(hexPos.x + 1, hexPos.y, hexPos.z));
                _adjacentCells.Add(new Int3(hexPos.x - 1, hexPos.y + 1, hexPos.z));
                _adjacentCells.Add(new Int3(hexPos.x + 1, hexPos.y + 1, hexPos.z));
            }
            else
            {
                _adjacentCells.Add(new Int3(hexPos.x - 1, hexPos.y - 1, hexPos.z));
                _adjacentCells.Add(new Int3(hexPos.x + 1, hexPos.y - 1, hexPos.z));
                _adjacentCells.Add(new Int3(hexPos.x - 1, hexPos.y, hexPos.z));
                _adjacentCells.Add(new Int3(hexPos.x + 1, hexPos.y, hexPos.z));
            }

            return _adjacentCells;
        }

        /// <summary>
        /// Steps one entry up _zoomValues, stopping at the largest; before the build completes a
        /// press does nothing.
        /// </summary>
        void HandleZoomInButton()
        {
            if (_isBuilt)
            {
                _curZoomLevelIndex++;

                if (_curZoomLevelIndex >= _zoomValues.Length)
                {
                    _curZoomLevelIndex = _zoomValues.Length - 1;
                }

                SetZoom(_zoomValues[_curZoomLevelIndex]);
            }
        }

        /// <summary>
        /// Steps one entry down, stopping at 0.5, the smallest value.
        /// </summary>
        void HandleZoomOutButton()
        {
            if (_isBuilt)
            {
                _curZoomLevelIndex--;

                if (_curZoomLevelIndex < 0)
                {
                    _curZoomLevelIndex = 0;
                }

                SetZoom(_zoomValues[_curZoomLevelIndex]);
            }
        }

        void ZoomBy(float delta)
        {
            SetZoom(_zoom + delta);
        }

        /// <summary>
        /// Unzoomed position is column times 1.5r and row times −√3·r, so larger rows go down, with
        /// odd columns raised half a row. For r = 50, cell (1, 2) maps to (75, −173.2 + 43.3) =
        /// (75, −129.9).
        /// </summary>
        Vector3 CalculateLocalPos(Int3 hexPos)
        {
            float x = hexPos.x * _hSpacing;
            float y = (-hexPos.y * _vSpacing) + ((hexPos.x & 1) * (_vSpacing * 0.5f));

            return new Vector3(x, y, 0);
        }

        // checks if hex is adjacent to startHex
        bool IsAdjacentTostart(CubeInfo node)
        {
            // Matches the origin's six neighbours; the origin is an even column, so its side
            // neighbours are (±1, 0) and (±1, 1).
            return (node.Location2d.x == 0 && Mathf.Abs(node.Location2d.y) == 1) ||
                   (Mathf.Abs(node.Location2d.x) == 1 && (node.Location2d.y == 0 || node.Location2d.y == 1));
        }

        /// <summary>
        /// True as soon as one neighbour is a valid catalogue cube or a named special item that the
        /// unlocked-items data marks unlocked. A node with no neighbours gives false.
        /// </summary>
        bool IsAnyAdjacentNodeUnlocked(CubeInfo node)
        {
            foreach (CubeInfo adjNode in node.adjacents)
            {
                CubeTypeID cubeType = adjNode.ID;
                if (cubeCatalog.IsCubeValid(cubeType) && unlockedItemsData.IsCubeUnlocked(cubeType))
                {
                    return true;
                }

                if (specialItems.Contains(cubeType.ID) && unlockedItemsData.IsSpecialItemUnlocked(cubeType.ID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Called after the start hex is placed and when an already built tree is shown again, so
        /// the scroll view's bounds follow the content.
        /// </summary>
        void UpdateSlider()
        {
            UIScrollView scrollView = GetComponent<UIScrollView>();
            scrollView.UpdatePosition();
            scrollView.UpdateScrollbars();
        }

        // creates start hexagon w/o widget
        GameObject CreateStartHexagon(Int3 pos)
        {
            GameObject go = gameObjectFactory.Build(startHexTemplate);
            go.name = "startHexagon";
            go.SetActive(true);

            PlaceHexOnGrid(pos, go);
            return go;
        }

        /// <summary>
        /// Filler hexes are parented and positioned like widgets but never stored in _layout, so
        /// touches and state updates pass them by.
        /// </summary>
        void CreateDeadHex(Int3 pos)
        {
            GameObject goDead = gameObjectFactory.Build(deadHexTemplate);
            goDead.name = "dead_hex";
            goDead.SetActive(true);

            PlaceHexOnGrid(pos, goDead);
        }

        /// <summary>
        /// A valid catalogue cube takes its name key and sprite from the cube catalogue, and a
        /// named special item takes both from NameCatalog. Anything else yields null.
        /// </summary>
        GameObject CreateHexElement(CubeInfo node)
        {
            if (cubeCatalog.IsCubeValid(node.ID))
            {
                CubeTypeData cubeTypeData = cubeCatalog.CubeTypeDataOf(node.ID);
                return CreateCubeHexElement(node, cubeTypeData.nameStrKey, cubeTypeData.spriteName);
            }
            else if (specialItems.Contains(node.ID.ID))
            {
                string specialItemNameKey;
                string specialItemResKey;
                specialItems.GetNames(node.ID.ID, out specialItemNameKey, out specialItemResKey);
                return CreateCubeHexElement(node, specialItemNameKey, specialItemResKey);
            }

            return null;
        }

        // creates hexagon with widget
        GameObject CreateCubeHexElement(CubeInfo node, string cubeNameStrKey, string cubeSpriteName)
        {
            GameObject cubeEl = gameObjectFactory.Build(cubeWidget);
            cubeEl.name = cubeNameStrKey;
            cubeEl.SetActive(true);

            PlaceHexOnGrid(node.Location2d, cubeEl);

            // Copies the node's type, name, sprite, level label, tier name (looked up from its
            // tech-point value) and required player level onto the button. Without a button
            // component the widget is still placed.
            TechTreeCubeButton tt = cubeEl.GetComponent<TechTreeCubeButton>();
            if (tt != null)
            {
                tt.type = node.ID;
                tt.cubeNameStrKey = cubeNameStrKey;
                tt.cubeSpriteName = cubeSpriteName;
                tt.buttonLabelText = node.level.ToString();
                tt.techPointsTier = TierRankTracker.LookupTierName(node.techPointValue);
                tt.playerLevelRequired = node.playerLevel;
            }

            return cubeEl;
        }

        // place object in grid on required position
        void PlaceHexOnGrid(Int3 sourcePos, GameObject go)
        {
            // Positions use unzoomed spacing; RetrieveTechTreeItem multiplies them by _zoom when
            // comparing with touches.
            Vector3 locPos = CalculateLocalPos(sourcePos);

            // Assigning parent keeps the world transform, so the scale is reset afterwards to keep
            // each hex at its template size under this transform.
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = locPos;
        }

        void UpdateHexState(CubeInfo curItemStructData, GameObject t)
        {
            var tt = t.GetComponent<TechTreeCubeButton>();

            // A node unlocks once the player's level reaches its required level: at level 5, a
            // node needing 5 is unlocked and one needing 6 stays locked.
            if (_playerLevelValue >= curItemStructData.playerLevel)
            {
                tt.SetStateUnlocked();
            }
            else
            {
                tt.SetStatePlayerLevelLocked();
            }
        }

        /// <summary>
        /// Stays pending until the player-level service raises a change, then hands that level to
        /// the layout and reports completion. Execute does nothing, so completion comes only from
        /// that event.
        /// </summary>
        sealed class PlayerLevelWaitTask : Svelto.Tasks.IAbstractTask, Svelto.Tasks.ITask
        {
            IPlayerLevel _playerLevel;
            TechTreeLayout _techTree;

            bool _isDone;

            event System.Action<bool> _oncomplete;

            public PlayerLevelWaitTask(IPlayerLevel playerLevel, TechTreeLayout techTree)
            {
                _playerLevel = playerLevel;
                _techTree = techTree;
                _playerLevel.OnPlayerLevelChanged(HandlePlayerLevelSet);
            }

            public bool isDone { get { return _isDone; } }

            /// <summary>
            /// Only 0 or 1, since there is no partial progress.
            /// </summary>
            public float progress
            {
                get
                {
                    if (isDone)
                        return 1;

                    return 0;
                }
            }

            public void Execute()
            {
            }

            /// <summary>
            /// Callbacks are added to an event, so several may attach; they fire once, with true.
            /// </summary>
            public Svelto.Tasks.IAbstractTask OnComplete(System.Action<bool> action)
            {
                _oncomplete += action;
                return this;
            }

            void HandlePlayerLevelSet(uint playerLevel)
            {
                //cache the local value capture out of the event since the playerLevel is allowed to change afterwards
                _techTree._playerLevelValue = playerLevel;

                // Unsubscribes and drops both references after the first event, so later level
                // changes reach the layout only through its own handlers.
                _playerLevel.UnregisterOnPlayerLevelChanged(HandlePlayerLevelSet);
                _playerLevel = null;
                _techTree = null;

                _isDone = true;
                if (_oncomplete != null)
                    _oncomplete(true);
            }
        }

    }

}

 /*
  * Saves the player's robot to the server whenever tracked edits are pending. Listeners count
  * structural edits in mMachineModelChangeCount and other edits in mWindowChangeCount. Closing
  * certain screens, switching worlds, explicit SaveRobot calls and quitting turn those counts into
  * either a full save, which sends the robot and its colour data in parallel, or a plan-only save.
  * Both save routines share mIsHandlingEvent, mIsError and mIsSilentSave, which the completion
  * handlers read to decide whether to notify listeners and reset the counts. Silent saves, used on
  * world switch, skip error windows and notifications.
  */
 #region
 using System.Collections;
 using System.Runtime.CompilerServices;
 using Svelto.IoC;
 using Svelto.ServiceLayer;
 using Svelto.Tasks;
 using UnityEngine;
 #endregion

 internal sealed class RobotValidationController: IDependencyAware, Svelto.Context.IWaitForFrameworkDestruction, Svelto.Context.IWaitForFrameworkInitialization
 {
     #region Public Methods
     /// <summary>
     /// Lets other code record a structural edit, which pushes the next save onto the full path.
     /// </summary>
     internal void IncrementStructureChanges()
     {
         ++mMachineModelChangeCount;
     }

     /// <summary>
     /// These four methods run under a lock on this instance while they combine or remove
     /// delegates.
     /// </summary>
     [MethodImpl(MethodImplOptions.Synchronized)]
     public void AddRobotSavedListener(System.Action<uint> a)
     {
         resultCallback += a;
     }

     [MethodImpl(MethodImplOptions.Synchronized)]
     public void RemoveRobotSavedListener(System.Action<uint> a)
     {
         resultCallback -= a;
     }

     [MethodImpl(MethodImplOptions.Synchronized)]
     private void RegisterServerChangeCallbacks(System.Action a)
     {
         serverChangeCallback += a;
     }

     [MethodImpl(MethodImplOptions.Synchronized)]
     private void UnregisterServerChangeCallbacks(System.Action a)
     {
         serverChangeCallback -= a;
     }
     #endregion

     #region Engine implementation
     void IDependencyAware.OnDependenciesInjected()
     {
         // GameEventSource, GuiScreenService, ShipBlockNotifier, WeaponNotifier and
         // RobotStateNotifier are optional here, while WorldSwitchDispatcher and TickSource are
         // used without a null check and must be injected.
         if (GameEventSource != null)
         {
             GameEventSource.AddEntityAddedListener(QueuePlanSave);
             GameEventSource.AddEntityRemovedListener(QueuePlanSave);
         }

         // SaveOnWorldSwitch is an iterator, so this call creates it once without running it; its
         // checks run only when the dispatcher first steps it.
         WorldSwitchDispatcher.OnWorldIsSwitching.Add(SaveOnWorldSwitch());

         if (GuiScreenService != null)
         {
             GuiScreenService.AddCloseListener(HandleMachineSaveLoad);
         }

         if (ShipBlockNotifier != null)
         {
             ShipBlockNotifier.AddNodesShiftedListener(HandleBreadthFirstSearchCalculated);
         }

         if (WeaponNotifier != null)
         {
             WeaponNotifier.AddVisibilityChangedListener(HandleItemEquip);
         }

         if (RobotStateNotifier != null)
         {
             RobotStateNotifier.AddFinishedListener(HandleItemUnequip);
         }

         // The quit hook needs mLoadScreenGameObject, which InitializeUI builds when the framework
         // is initialized.
         TickSource.SubscribeQuit(OverrideCubeMapReset);
     }

     void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
     {
         InitializeUI();
     }

     void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
     {
         if (GuiScreenService != null)
         {
             GuiScreenService.RemoveCloseListener(HandleMachineSaveLoad);
         }
         if (GameEventSource != null)
         {
             GameEventSource.RemoveEntityAddedListener(QueuePlanSave);
             GameEventSource.RemoveEntityRemovedListener(QueuePlanSave);
         }
         if(ShipBlockNotifier != null)
         {
             ShipBlockNotifier.RemoveNodesShiftedListener(HandleBreadthFirstSearchCalculated);
         }
         if (WeaponNotifier != null)
         {
             WeaponNotifier.RemoveVisibilityChangedListener(HandleItemEquip);
         }
         if(RobotStateNotifier != null)
         {
             RobotStateNotifier.RemoveFinishedListener(HandleItemUnequip);
         }
     }
     #endregion

     #region Private Methods
     private void HandleMachineSaveLoad()
     {
         GuiScreens currentScreen = GuiScreenService.GetActiveScreen();
         // Only leaving one of these five screens triggers a save; structural edits take priority
         // over other edits, as they do in LoadCooldown, SaveAfterPendingSave and
         // SaveOnWorldSwitch.
         if(currentScreen == GuiScreens.Garage ||
             currentScreen == GuiScreens.RobotShop ||
             currentScreen == GuiScreens.PauseMenu ||
             currentScreen == GuiScreens.EnterPlanetDialogue ||
             currentScreen == GuiScreens.CubeDepot)
         {
             // While BuildModeStatus.IsReady() returns true, the save is deferred to LoadCooldown,
             // which polls once per frame and then takes the same branch on the counts as they
             // stand at that point.
             if(BuildModeStatus.IsReady())
             {
                 TaskRunner.Instance.Run(LoadCooldown(false), true);
             }
             else if (mMachineModelChangeCount > 0)
             {
                 TaskRunner.Instance.Run(SaveMachine(false), true);
             }
             else if (mWindowChangeCount > 0)
             {
                 TaskRunner.Instance.Run(HoldCubeMap(false), true);
             }
         }
     }

     IEnumerator LoadCooldown(bool loadMap)
     {
         while(BuildModeStatus.IsReady())
         {
             yield return new WaitForEndOfFrame();
         }
         if (mMachineModelChangeCount > 0)
         {
             TaskRunner.Instance.Run(SaveMachine(loadMap), true);
         }
         else if (mWindowChangeCount > 0)
         {
             TaskRunner.Instance.Run(HoldCubeMap(loadMap), true);
         }
     }

     /// <summary>
     /// Visibility changes and finished paint fills both count as edits that need only the
     /// plan-only save, unless structural edits are also pending.
     /// </summary>
     void HandleItemEquip()
     {
         mWindowChangeCount++;
     }

     void HandleItemUnequip()
     {
         mWindowChangeCount++;
     }

     /// <summary>
     /// Shifted nodes count as structural edits, so they lead to the full save.
     /// </summary>
     void HandleBreadthFirstSearchCalculated(Int3 planetID)
     {
         mMachineModelChangeCount++;
     }

     public void SaveRobot(System.Action callback)
     {
         TaskRunner.Instance.Run(SaveAfterPendingSave(callback), true);
     }

     /// <summary>
     /// QueuePlanSave bumps the structural count so that SaveAfterPendingSave takes the full-save
     /// branch. It may also start its own save at once, and SaveAfterPendingSave then waits for
     /// that save.
     /// </summary>
     public void SaveRobotAndNotify(System.Action callback)
     {
         QueuePlanSave(null);
         SaveRobot(callback);
     }

     IEnumerator SaveAfterPendingSave(System.Action callback)
     {
         // Waits one frame at a time until any save in progress completes, so this save does not
         // start while another one owns the state fields.
         while (mIsHandlingEvent)
         {
             yield return null;
         }

         // An empty movement category list also forces a full save, even when no edits have been
         // counted.
         if (mMachineModelChangeCount > 0 || RobotSaveQueue.GetMovementCategories().Count == 0)
         {
             // The callback joins serverChangeCallback and runs only after a successful,
             // non-silent save; the completion handler then resets serverChangeCallback, so on
             // error the callback is dropped without running.
             serverChangeCallback += callback;
             TaskRunner.Instance.Run(SaveMachine(false), true);
         }
         else if (mWindowChangeCount > 0)
         {
             serverChangeCallback += callback;
             TaskRunner.Instance.Run(HoldCubeMap(false), true);
         }
         else if (callback != null)
         {
             // With nothing pending, the callback runs at once, inside this task.
             callback();
         }
     }

     IEnumerator SaveOnWorldSwitch()
     {
         // When the world is inactive, nothing is saved; otherwise the save runs inside this task
         // with loadMap true, which makes it silent.
         if (!WorldSwitcher.IsWorldActive)
         {
             yield return null;
         }
         else if (mMachineModelChangeCount > 0)
         {
             yield return SaveMachine(true);
         }
         else if (mWindowChangeCount > 0)
         {
             yield return HoldCubeMap(true);
         }
     }

     IEnumerator SaveMachine(bool loadMap)
     {
        // SaveMachine is not an iterator, so these fields are set the moment it is called, before
        // the returned enumerator runs; the save is therefore marked as in progress right away.
        mIsSilentSave = loadMap;
        mIsHandlingEvent = true;
        mIsError = false;
        // The plan id and a model snapshot are fixed here, and both parallel requests and the
        // completion handler read them.
        mResultedPlanID = CachedGameData.itemIds[0];
        mResultedMachineModel = MachineModelSource.GetMachineModel();

        ParallelTaskCollection parallelTaskCollection = new ParallelTaskCollection();
        parallelTaskCollection.Add(MachineOnlySave(loadMap));
        parallelTaskCollection.Add(PlanOnlySaveParallel(loadMap));
        // Runs after both requests finish, either of which may have set mIsError. The counts reset
        // only on success, so the next trigger retries a failed save. The callback list is cleared
        // and the busy flag is dropped in every case.
        parallelTaskCollection.onComplete += () => 
        {
            Utility.Console.Log(ResourceStrings.Lookup(-700102658));
            if(!mIsError)
            {
                if(!mIsSilentSave)
                {
                    resultCallback(mResultedPlanID);
                    serverChangeCallback();
                }
                mMachineModelChangeCount = 0;
                mWindowChangeCount = 0;
            }
            serverChangeCallback = delegate {};
            mIsHandlingEvent = false;            
        };
        return parallelTaskCollection.GetEnumerator();
     }

     IEnumerator HoldCubeMap(bool loadMap)
     {
         // Same setup as SaveMachine, but only the plan request runs, and it finishes in
         // PlanOnlyFinished.
         mIsSilentSave = loadMap;
         mIsHandlingEvent = true;
         mIsError = false;
         mResultedPlanID = CachedGameData.itemIds[0];
         mResultedMachineModel = MachineModelSource.GetMachineModel();

         ParallelTaskCollection parallelTask = new ParallelTaskCollection();
         parallelTask.Add(PlanOnlySaveParallel(loadMap));
         parallelTask.onComplete += PlanOnlyFinished;
         return parallelTask.GetEnumerator();
     }

     ITask MachineOnlySave(bool loadMap)
     {
         Utility.Console.Log(ResourceStrings.Lookup(-700103354));
         // The request carries the snapshot model and the current weapon order.
         var saveMachineService = ServiceRequestFactory.Create<SaveRobotRequest, SaveRobotArgs>(new SaveRobotArgs(mResultedMachineModel, RobotIdentityService.GetWeaponOrder()));

         if(!loadMap)
         {
             saveMachineService.SetAnswer(new ServiceAnswer<IdTimestamp>((IdTimestamp r) =>
             {
                 Utility.Console.Log(ResourceStrings.Lookup(-700102923));
                 // The answer's id carries a validation code; any code other than SUCCESS shows a
                 // matching error window, or a generic one for unlisted codes, and marks the save
                 // as failed.
                 var errorCode = (ValidationErrorCode) r.id;

                 switch (errorCode)
                 {
                     case ValidationErrorCode.SUCCESS:
                     {
                         break;
                     }
                     case ValidationErrorCode.INSUFFICIENT_CUBES:
                     {
                         ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700102972)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700103117)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), null), null, true);
                         break;
                     }
                     case ValidationErrorCode.INSUFFICIENT_CPU:
                     {
                         ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700103142)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700103049)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), null), null, true);
                         break;
                     }
                     case ValidationErrorCode.TOO_MANY_WEAPON_TYPES:
                     {
                         ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700102972)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700103061)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), null), null, true);
                         break;
                     }
                     case ValidationErrorCode.INVALID_CUBE_POSITION:
                     {
                         ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700102972)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700103095)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), null), null, true);
                         break;
                     }
                     case ValidationErrorCode.MULTIPLE_PILOT_SEAT:
                     {
                         ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700102972)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700102752)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), null), null, true);
                         break;
                     }
                     default:
                     {
                         ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700102972)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700102757)), StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700095459)), null), null, true);
                         break;
                     }
                 }

                 if(errorCode != ValidationErrorCode.SUCCESS)
                 {
                     mIsError = true;
                 }
             },
             ServiceLayourErrorAction));
         }
         else
         {
             // In silent mode the returned code is not inspected, so only a service-layer error
             // marks the save as failed.
             saveMachineService.SetAnswer(new ServiceAnswer<IdTimestamp>((IdTimestamp r) =>
             {
                 Utility.Console.Log(ResourceStrings.Lookup(-700104696));
             },
             ServiceLayourErrorSilentAction));
         }

         return saveMachineService as ITask;
     }

     ITask PlanOnlySaveParallel(bool loadMap)
     {
         Utility.Console.Log(ResourceStrings.Lookup(-700102994));
         // Sends the plan id together with the model's compressed colour data.
         var innerCompiledSwarmServiceRequest = ServiceRequestFactory.Create<IAnswerableRequest, MachineColorResponse>(new MachineColorResponse(mResultedPlanID, mResultedMachineModel.GetCompressedRobotColorData()));

         if (!loadMap)
         {
             innerCompiledSwarmServiceRequest.SetAnswer(new ServiceAnswer(delegate
             {
                 Utility.Console.Log(ResourceStrings.Lookup(-700104640));
             },
             ServiceLayourErrorAction));
         }
         else
         {
             innerCompiledSwarmServiceRequest.SetAnswer(new ServiceAnswer(delegate
             {
                 Utility.Console.Log(ResourceStrings.Lookup(-700104292));
             },
             ServiceLayourErrorSilentAction));
         }

         return innerCompiledSwarmServiceRequest;
     }

     void QueuePlanSave(Cube cube)
     {
        mMachineModelChangeCount++;
         // Besides counting the edit, this saves at once when RobotSaveQueue.GetCrfId() is nonzero
         // and the model has no loaded chunks. It then clears that id so the immediate save
         // happens only once, and it does not check for a save already in progress.
         if (RobotSaveQueue.GetCrfId() > 0u && MachineModelSource.GetLoadedChunkCount() == 0)
         {
             TaskRunner.Instance.Run(SaveMachine(false), true);
             RobotSaveQueue.ResetCrfId();
         }
     }

     /// <summary>
     /// Both error handlers mark the save as failed; only this one shows the standard error window.
     /// </summary>
     private void ServiceLayourErrorAction(ServiceBehaviour e)
     {
         mIsError = true;
         ErrorWindow.ShowStandardErrorWindow(e);
     }

     private void ServiceLayourErrorSilentAction(ServiceBehaviour e)
     {
         mIsError = true;
     }

     void PlanOnlyFinished()
     {
         Utility.Console.Log(ResourceStrings.Lookup(-700102705));
         // The plan-only completion resets only mWindowChangeCount and leaves structural edits
         // pending.
         if(!mIsError)
         {
             if(!mIsSilentSave)
             {
                 resultCallback(mResultedPlanID);
                 serverChangeCallback();
             }
             mWindowChangeCount = 0;
         }

         serverChangeCallback = delegate {};
         mIsHandlingEvent = false;           
     }

     void OverrideCubeMapReset()
     {
         // Unsubscribes first, so the hook runs once per subscription.
         TickSource.UnsubscribeQuit(OverrideCubeMapReset);
         // Skips when nothing structural is pending or a save is already running. Otherwise it
         // clears the count, shows the loading screen, blocks keyboard input and sends one save.
         // It quits once either the answer or the error arrives, and a failed validation is only
         // logged.
         if (mMachineModelChangeCount > 0 && !mIsHandlingEvent)
         {
            Utility.Console.Log(ResourceStrings.Lookup(-700102885));
             mMachineModelChangeCount = 0;
             mLoadScreenGameObject.SetActive(true);
             ShortcutService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
             
             MachineModel machineModel = MachineModelSource.GetMachineModel();
             SaveRobotRequest saveMachineService = ServiceRequestFactory.Create<SaveRobotRequest, SaveRobotArgs>(new SaveRobotArgs(machineModel, RobotIdentityService.GetWeaponOrder()));
             saveMachineService.SetAnswer(new ServiceAnswer<IdTimestamp>((IdTimestamp r)=>
             {
                 Utility.Console.Log(ResourceStrings.Lookup(-700102806));
                 ValidationErrorCode validationErrorCode = (ValidationErrorCode)r.id;
                 if(validationErrorCode != ValidationErrorCode.SUCCESS)
                 {
                     Utility.Console.LogError(ResourceStrings.Lookup(-700104515) + validationErrorCode.ToString());
                 }
                 ApplicationQuitter.QuitNow();
             },
             (ServiceBehaviour e)=>
             {
                 Utility.Console.LogError(ResourceStrings.Lookup(-700104460) + e.errorBody);
                 RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700104460), e.errorBody, null, null);
                 ApplicationQuitter.QuitNow();
             }));
             saveMachineService.Execute();         
         }
     }

     private void InitializeUI()
     {
         // Built once on framework initialization; its name and its text come from localization.
         mLoadScreenGameObject = GameObjectFactory.Build(ResourceStrings.Lookup(-700104509));
         mLoadScreenGameObject.name = Localization.Get(ResourceStrings.Lookup(-700104666));
         mLoadScreenGameObject.GetComponent<GenericLoadingScreen>().text = Localization.Get(ResourceStrings.Lookup(-700104686));
     }
     #endregion

     #region Variables
     GameObject mLoadScreenGameObject;
     /// <summary>
     /// True from the start of a save until its completion handler runs; SaveAfterPendingSave waits
     /// on it, and the quit hook skips while it is set.
     /// </summary>
     bool mIsHandlingEvent;
     bool mIsError;
     bool mIsSilentSave;
     uint mResultedPlanID;
     int mMachineModelChangeCount;
     int mWindowChangeCount;
     MachineModel mResultedMachineModel;
     /// <summary>
     /// Both start as empty delegates, so they can be invoked without a null check.
     /// </summary>
     System.Action<uint> resultCallback = delegate {};
     System.Action serverChangeCallback = delegate {};

     [Inject]
     public ICubeWorldInteractions GameEventSource
     {
         private get;
         set;
     }

     [Inject]
     public IServiceRequestFactory ServiceRequestFactory
     {
         private get;
         set;
     }

     [Inject]
     public IWorldGrid MachineModelSource
     {
         private get;
         set;
     }

     [Inject]
     public IDispatchWorldSwitching WorldSwitchDispatcher
     {
         private get;
         set;
     }

     [Inject]
     public GarageController RobotSaveQueue
     {
         private get;
         set;
     }

     [Inject]
     public GuiScreenManager GuiScreenService
     {
         private get;
         set;
     }

     [Inject]
     public NodeShiftController ShipBlockNotifier
     {
         private get;
         set;
     }

     [Inject]
     public CubeVisibilityService WeaponNotifier
     {
         private get;
         set;
     }

     [Inject]
     public QuitNotifier TickSource
     {
         private get;
         set;
     }

     [Inject]
     public Svelto.Factories.IGameObjectFactory GameObjectFactory
     {
         private get;
         set;
     }

     [Inject]
     public GuiScreenManager ShortcutService
     {
         private get;
         set;
     }

     [Inject]
     public PaintFillController RobotStateNotifier
     {
         private get;
         set;
     }

     [Inject]
     public CubeLoader BuildModeStatus
     {
         private get;
         set;
     }

     [Inject]
     public WeaponOrderController RobotIdentityService
     {
         private get;
         set;
     }
     #endregion
 }

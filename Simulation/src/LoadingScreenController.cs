/*
 * Builds and starts the loading sequence. Two batches of service requests run, each batch in
 * parallel and the batches one after the other, and then the level scene loads asynchronously. The
 * slider moves through 0, 0.33, 0.66 and 1 as each stage completes, and the screen text changes
 * per stage. Every request shares one error handler that logs and throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Svelto.Tasks;
using Svelto.ServiceLayer;
using Svelto.Utilities;

internal sealed class LoadingScreenController
{
  /// <summary>
  /// Scene name loaded by LoadLevelScene, resolved once when the class initialises.
  /// </summary>
  public static string LevelSceneName = ResourceStrings.Lookup(-700061715);

  public static SerialTaskCollection CreateLoadingTasks (System.Action<ServiceBehaviour> onError, bool flag, GenericLoadingScreen loadingScreen)
  {
    // A new factory is created on each call, so the requests in this sequence come from their own
    // factory.
    IServiceRequestFactory requestFactory = new RequestRelationsFactory();
    SerialTaskCollection serialTaskCollection = new SerialTaskCollection();
    if (loadingScreen != null)
    {
      loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700061735));
    }
    ParallelTaskCollection parallelTaskCollection = new ParallelTaskCollection();
    // Answers carry no success callback, only onError, so this code uses the requests only for
    // completion and failure.
    parallelTaskCollection.Add(requestFactory.Create<BalanceItemCatalog>().SetAnswer(new ServiceAnswer<BalanceSnapshot>(null, onError)) as ITask);
    parallelTaskCollection.Add(requestFactory.Create<ICubeDataRequest>().SetAnswer(new ServiceAnswer<Dictionary<CubeTypeID, WeaponStats>>(null, onError)) as ITask);
    parallelTaskCollection.Add(requestFactory.Create<IInventoryAnswer>().SetAnswer(new ServiceAnswer<Dictionary<uint, VersionedName2>>(null, onError)) as ITask);
    parallelTaskCollection.Add(requestFactory.Create<ICubeTypesRequest>().SetAnswer(new ServiceAnswer<Dictionary<CubeTypeID, CubeInfo>>(null, onError)) as ITask);
    parallelTaskCollection.Add(requestFactory.Create<IOperationSource>().SetAnswer(new ServiceAnswer<ComponentListHolder>(null, onError)) as ITask);
    parallelTaskCollection.Add(requestFactory.Create<IPhotonRequest3>().SetAnswer(new ServiceAnswer<ItemCounts>(null, onError)) as ITask);
    parallelTaskCollection.Add(requestFactory.Create<IPhotonRequest2>().SetAnswer(new ServiceAnswer<ShieldData>(null, onError)) as ITask);
    parallelTaskCollection.Add(requestFactory.Create<IRequestTask>().SetAnswer(new ServiceAnswer<PackedDataTable>(null, onError)) as ITask);
    parallelTaskCollection.Add(requestFactory.Create<ColorPaletteRequest2>().SetAnswer(new ServiceAnswer<ColorPaletteData>(null, onError)) as ITask);
    parallelTaskCollection.Add(requestFactory.Create<CubeCountStateRequest>().SetAnswer(new ServiceAnswer<FloatValue>(null, onError)) as ITask);

    // The first batch must finish before the second starts, because both are added to one serial
    // collection.
    serialTaskCollection.Add(parallelTaskCollection);
    // Runs once the whole first batch is done and moves the slider to one third.
    parallelTaskCollection.onComplete += delegate ()
    {
      SetProgress(loadingScreen, 0.33f);
      if (loadingScreen != null)
      {
        loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700061793));
      }
    };

    ParallelTaskCollection parallelTask = new ParallelTaskCollection();
    parallelTask.Add(requestFactory.Create<IOverclockerLevelsRequest>().SetAnswer(new ServiceAnswer<Dictionary<uint, OverclockerLevelData>>(null, onError)) as ITask);
    parallelTask.Add(requestFactory.Create<IFetchShipStatsRequest>().SetAnswer(new ServiceAnswer<StatsSnapshot>(null, onError)) as ITask);
    parallelTask.Add(requestFactory.Create<LevelUpRequest>().SetAnswer(new ServiceAnswer<List<LevelUpData>>(null, onError)) as ITask);
    parallelTask.Add(requestFactory.Create<IProgressObservable>().SetAnswer(new ServiceAnswer<uint[]>(null, onError)) as ITask);
    parallelTask.Add(requestFactory.Create<ITimeSpanRequest>().SetAnswer(new ServiceAnswer<TimeSpan>(null, onError)) as ITask);
    parallelTask.Add(requestFactory.Create<IListRequest>().SetAnswer(new ServiceAnswer<List<uint>>(null, onError)) as ITask);
    serialTaskCollection.Add(parallelTask);
    // Second batch done: the slider moves to two thirds and the text switches to the next stage.
    parallelTask.onComplete += delegate ()
    {
      SetProgress(loadingScreen, 0.66f);
      if (loadingScreen != null)
      {
        loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700061710));
      }
    };

    return serialTaskCollection;
  }

  public static ITaskRoutine RunLoadingRoutine (bool flag, GenericLoadingScreen loadingScreen)
  {
    Utility.Console.Log(ResourceStrings.Lookup(-700061890));

    try
    {
      ITaskRoutine itaskRoutine = null;
      // Any service failure in either batch reaches OnBasicDataError.
      System.Action<ServiceBehaviour> onError = OnBasicDataError;
      if (loadingScreen.slider != null)
      {
        loadingScreen.slider.gameObject.SetActive(true);
      }
      ParallelTaskCollection parallelTaskCollection = new ParallelTaskCollection();
      ParallelTaskCollection parallelTaskCollection2 = new ParallelTaskCollection();
      SerialTaskCollection serialTaskCollection = new SerialTaskCollection();
      SerialTaskCollection task = CreateLoadingTasks(onError, flag, loadingScreen);
      // Reset to zero before starting; the final completion handler sets it to 1.
      SetProgress(loadingScreen, 0f);
      task.onComplete += delegate ()
      {
        SetProgress(loadingScreen, 1f);
      };
      // The outer parallel collection holds one serial chain: the data tasks, then the scene load.
      // The scene therefore loads only after every request finishes.
      parallelTaskCollection2.Add(task);
      serialTaskCollection.Add(parallelTaskCollection2);
      serialTaskCollection.Add(LoadLevelScene(loadingScreen));
      parallelTaskCollection.Add(serialTaskCollection);
      // The collections are only built above; this call hands the whole tree to the shared task
      // runner.
      itaskRoutine = TaskRunner.Instance.AllocateNewTask().Start(parallelTaskCollection.GetEnumerator(), true);
      return itaskRoutine;
    }
    catch (Exception ex)
    {
      // Failures while building or starting are rewrapped, with the original as the inner
      // exception.
      throw new Exception(ResourceStrings.Lookup(-700061929), ex);
    }
  }

  private static void SetProgress (GenericLoadingScreen loadingScreen, float progress)
  {
    // A screen without a slider gets no progress updates, but loadingScreen itself must not be
    // null.
    if (loadingScreen.slider != null)
    {
      loadingScreen.slider.value = progress;
      loadingScreen.slider.ForceUpdate();
    }
  }

  private static IEnumerator LoadLevelScene (GenericLoadingScreen loadingScreen)
  {
    loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700061787));
    // Yielding the operation makes the scene load the last step of the enclosing serial chain.
    AsyncOperation loadOperation = Application.LoadLevelAsync(LoadingScreenController.LevelSceneName);
    yield return loadOperation;
  }

  private static void OnBasicDataError (ServiceBehaviour behaviour)
  {
    Utility.Console.LogError(ResourceStrings.Lookup(-700061840));
    // After logging, this throws with the service's error body as the message.
    throw new Exception(behaviour.errorBody);
  }
}

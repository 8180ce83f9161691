using System;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using UnityEngine;

internal sealed class LoadSlotStatesRequest : IAnswerOnComplete<uint>, IServiceRequest<LoadSlotRequestInput>, ILoadSlotRequest, IServiceRequest
{
	private LoadSlotRequestInput _requestInput;

	private IServiceAnswer<uint> _answerOnCompleteListner;

	private ServiceBehaviour _serviceBehaviour;

	public LoadSlotStatesRequest()
	{
		_serviceBehaviour = new ServiceBehaviour("Player spawn position couldn't be recieved", ResourceStrings.Lookup(-700075640));
	}

	public void Inject(LoadSlotRequestInput requestInput)
	{
		_requestInput = requestInput;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<uint> answer)
	{
		_answerOnCompleteListner = answer;
		return this;
	}

	/// <summary>
	/// The file is read only while the cache is empty. Each line is "a_b:value"; a value that fails
	/// to parse is skipped, while a malformed key throws.
	/// </summary>
	public void Execute()
	{
		if (FileCache.uniqueSlotIdentifiersAndRevisionsInformations.Count == 0)
		{
			string text = StoragePaths.GetLocationLabel();
			if (File.Exists(text))
			{
				try
				{
					string[] array = File.ReadAllLines(text);
					for (int i = 0; i < array.Length; i++)
					{
						string[] array2 = array[i].Split(':');
						string[] array3 = array2[0].Split('_');
						// Convert.ToUInt32 throws on a bad id or a missing '_', which sends the
						// whole read to the catch block.
						UniqueSlotIdentifier key = new UniqueSlotIdentifier(Convert.ToUInt32(array3[0]), Convert.ToUInt32(array3[1]));
						uint value;
						if (uint.TryParse(array2[1], out value))
						{
							FileCache.uniqueSlotIdentifiersAndRevisionsInformations[key] = value;
						}
					}
				}
				catch (Exception ex)
				{
					RemoteLogger.LogError(ResourceStrings.Lookup(-700075313), "File is on incorrect format:" + ex.ToString(), null, null);
					// An unreadable file is logged and deleted, so the next load starts empty
					// rather than failing again. Lines read before the error remain cached.
					File.Delete(text);
				}
			}
		}
		if (_answerOnCompleteListner != null && _answerOnCompleteListner.succeed != null)
		{
			uint value2;
			if (FileCache.uniqueSlotIdentifiersAndRevisionsInformations.TryGetValue(_requestInput.slotId, out value2))
			{
				_answerOnCompleteListner.succeed(value2);
			}
			else
			{
				// A slot with no stored value answers 0 instead of failing.
				_answerOnCompleteListner.succeed(0u);
			}
		}
		else if (_answerOnCompleteListner != null && _answerOnCompleteListner.failed != null)
		{
			_answerOnCompleteListner.failed(_serviceBehaviour);
		}
	}
}

/*
 * Builds a cash or trophy prompt label at start, then shows it each frame only while the main
 * camera is both close to the target and facing it.
 */
using UnityEngine;

using Svelto.Factories;
using Svelto.IoC;

public sealed class ConsolePrompt : MonoBehaviour
{
	public GameObject promptTarget;
	public float angle;
	public float distance;
	
	public ConsoleType consoleType;
	
	private Camera _mainCam;
	private GameObject _label;
	
	[Inject]
	internal IGameObjectFactory gameObjectFactory
	{
		private get;
		set;
	}
	
	void Start()
	{
		_mainCam = Camera.main;
		
		// The depot console gets the cash prompt; every other console type gets the trophy prompt.
		if (consoleType == ConsoleType.Depot)
			_label = gameObjectFactory.Build("CASH_PROMPT");
		else
			_label = gameObjectFactory.Build("TROPHY_PROMPT");
	}
	
	void Update()
	{
		if ((Vector3.Distance(_mainCam.transform.position, promptTarget.transform.position)) < distance)
		{
			var orientationVector = promptTarget.transform.position - _mainCam.transform.position;
			
			// Both checks must pass. For example, with an angle of 30, a target inside the
			// distance but 40 degrees off the camera's forward direction stays hidden.
			if (Vector3.Angle(orientationVector, _mainCam.transform.forward) < angle)
			{
				_label.SetActive(true);
			}
			else
			{ 
				_label.SetActive(false);
			}
		}
		else
		{
			_label.SetActive(false);
		}
	}
}

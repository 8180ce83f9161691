/*
 * Animates a machine part from a darkened, damaged look back to full colour during repair, in one
 * of two modes chosen by which Initialize is called. The part mode writes a "_Health" shader value
 * to each child material that has it. The chassis mode instead moves the Cube's health and queues
 * a palette update on the batcher. Each mode allocates a Svelto task whose enumerator runs the
 * fade once PlayRepairAnimation starts it, then destroys this component, which fires
 * OnMachinePartDarkenerDestroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Tasks;
using UnityEngine;

public class MachinePartDarkener : MonoBehaviour
{
	public const float MAX_HEALTH_PERCENT = 0.8f;

	private const string HEALTH_PROPERTY = "_Health";

	private const string COLORABLE_PROPERTY = "_Colorable";

	private const string COLOR_PROPERTY = "_Color";

	private const string SPEC_COLOR_PROPERTY = "_SpecColor";

	private List<Material> _materials = new List<Material>();

	public Action OnMachinePartDarkenerDestroyed = delegate
	{
	};

	private CubeMeshBatcher _batcher;

	private bool _isChassis;

	private float _healthPercent;

	private List<Transform> _rootTransforms;

	private float _scale;

	private float _timeAlive;

	private float _fadeColorDuration;

	private ITaskRoutine _task;

	private Cube _cube;

	private int _initialHealth;

	internal void Initialize(float fadeColorDuration, Cube dataSource)
	{
		_fadeColorDuration = fadeColorDuration;
		// The shown health fraction is capped at 0.8, so even a nearly whole part starts visibly
		// dark: 50/100 gives 0.5, 95/100 gives 0.8.
		_healthPercent = Math.Min((float)dataSource.health / (float)dataSource.maxHealth, 0.8f);
		_rootTransforms = new List<Transform>();
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in componentsInChildren)
		{
			foreach (Material material in renderer.materials)
			{
				if (material.HasProperty("_Health"))
				{
					_materials.Add(material);
					material.SetFloat("_Health", _healthPercent);
				}
			}
			// Collects renderers with no MeshRenderer between them and this object.
			if (!CheckIfHasParentMeshRenderers(renderer))
			{
				_rootTransforms.Add(renderer.transform);
			}
		}
		ParticleSystem[] componentsInChildren2 = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particle in componentsInChildren2)
		{
			// Particle systems are removed outright.
			UnityEngine.Object.Destroy(particle);
		}
		_task = TaskRunner.Instance.AllocateNewTask().SetEnumeratorProvider(UpdateRepairAnimation);
	}

	internal void Initialize(float fadeColorDuration, Cube dataSource, CubeMeshBatcher batchMachinePartRenderer)
	{
		_fadeColorDuration = fadeColorDuration;
		_cube = dataSource;
		// The health at this point is the damaged starting point of the chassis fade and the value
		// InstantDamage restores.
		_initialHealth = _cube.health;
		_batcher = batchMachinePartRenderer;
		_isChassis = true;
		_task = TaskRunner.Instance.AllocateNewTask().SetEnumeratorProvider(UpdateRepairAnimationChassis);
	}

	private bool CheckIfHasParentMeshRenderers(Renderer renderer)
	{
		Transform transform = renderer.transform.parent;
		// Climbs parents until it reaches this object, a MeshRenderer, or the top of the
		// hierarchy; any stop other than this object returns true.
		while (transform != null && transform != base.transform && transform.GetComponent<MeshRenderer>() == null)
		{
			transform = transform.transform.parent;
		}
		return transform != base.transform;
	}

	public void InstantDamage()
	{
		if (_task != null)
		{
			// The task is dropped here, so PlayRepairAnimation cannot be called afterwards without
			// a new Initialize.
			_task.Stop();
			_task = null;
		}
		if (_isChassis)
		{
			// Chassis damage puts chp back to the damaged health recorded at Initialize.
			_cube.health = _initialHealth;
			_batcher.QueuePaletteUpdate(_cube);
			return;
		}
		foreach (Material material in _materials)
		{
			material.SetFloat("_Health", _healthPercent);
		}
	}

	public void InstantRepair()
	{
		if (_isChassis)
		{
			_cube.health = _cube.maxHealth;
			_batcher.QueuePaletteUpdate(_cube);
		}
		else
		{
			foreach (Material material in _materials)
			{
				material.SetFloat("_Health", 1f);
			}
		}
		// Setting the timer to the full duration makes a running fade finish on its next step.
		_timeAlive = _fadeColorDuration;
	}

	public bool HasRepairTask()
	{
		return _task != null;
	}

	public void PlayRepairAnimation()
	{
		_timeAlive = 0f;
		// Requires a task from Initialize; resets the timer first so the fade starts from the
		// damaged look.
		_task.Start(true);
	}

	private IEnumerator UpdateRepairAnimationChassis()
	{
		while (true)
		{
			_timeAlive += Time.deltaTime;
			if (_timeAlive >= _fadeColorDuration)
			{
				break;
			}
			// Health is interpolated and truncated to int, e.g. from 40 to 100 at half the
			// duration gives 70.
			_cube.health = (int)Mathf.Lerp(_initialHealth, _cube.maxHealth, _timeAlive / _fadeColorDuration);
			_batcher.QueuePaletteUpdate(_cube);
			yield return null;
		}
		_cube.health = _cube.maxHealth;
		_batcher.QueuePaletteUpdate(_cube);
		UnityEngine.Object.Destroy(this);
	}

	private IEnumerator UpdateRepairAnimation()
	{
		while (true)
		{
			_timeAlive += Time.deltaTime;
			if (_timeAlive >= _fadeColorDuration)
			{
				break;
			}
			// Adds the missing part of the fade linearly: with _healthPercent 0.5 and duration 2,
			// at 1 second _Health is 0.75.
			_scale = _timeAlive / _fadeColorDuration * (1f - _healthPercent);
			foreach (Material material in _materials)
			{
				material.SetFloat("_Health", _healthPercent + _scale);
			}
			yield return null;
		}
		foreach (Material material2 in _materials)
		{
			_scale = 1f - _healthPercent;
			material2.SetFloat("_Health", 1f);
		}
		UnityEngine.Object.Destroy(this);
	}

	private void OnDestroy()
	{
		OnMachinePartDarkenerDestroyed();
		if (_task != null)
		{
			_task.Stop();
			_task = null;
		}
	}
}

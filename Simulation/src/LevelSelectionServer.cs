/*
 * Records a selected level name and switches on the scene level root that carries that name.
 */
using UnityEngine;

public class LevelSelectionServer 
{
	string _selectedLevel = string.Empty;
	
	public LevelSelectionServer ()
	{
	}
	
	public string GetActiveLevel()
	{
		if(_selectedLevel.Length>0)
			return _selectedLevel;
		return string.Empty;
	}
	
	/// <summary>
	/// Needs a LevelSelectionServerBehaviour in the scene; only the first matching root is
	/// activated, others are left as they are, and the name is stored even when no root matches.
	/// </summary>
	public void SetLevelActive(string name)
	{
		LevelSelectionServerBehaviour levelSel = Object.FindObjectOfType<LevelSelectionServerBehaviour>();
		
		_selectedLevel = name;
		
		for(int i = 0; i < levelSel.levelRoots.Length; i++)
		{
			if(levelSel.levelRoots[i].name == name)
			{
				levelSel.levelRoots[i].SetActive(true);
				break;
			}
		}	
	}
}

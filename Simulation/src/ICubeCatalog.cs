/*
 * Answers cube questions by CubeTypeID: type data, validity, unlock state and the unlocking cube.
 * RunWhenCubeCatalogReady defers an action until the catalog is ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface ICubeCatalog
{
	List<CubeTypeID> cubeKeys { get; }

	CubeTypeData CubeTypeDataOf(CubeTypeID p0);

	CubeTypeID GetCubeType(GameObject p0);

	bool IsCubeValid(CubeTypeID p0);

	bool IsCubeAlwaysUnlocked(CubeTypeID p0);

	CubeTypeID GetUnlockingCube(CubeTypeID p0);

	void RunWhenCubeCatalogReady(Action p0);
}

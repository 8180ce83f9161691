/// <summary>
/// Catalogs cube types: its service request, all types, types per category, and two lookups by id,
/// plain and OrDefault.
/// </summary>
internal interface ICubeTypeCatalog
{
	Svelto.ServiceLayer.IServiceRequest GetRequest();
	System.Collections.Generic.List<CubeInfo> GetAllCubeTypes();
	System.Collections.Generic.List<CubeInfo> GetCubeTypesByCategory(CubeCategory category);
	CubeInfo GetCubeType(CubeTypeID cubeId);
	CubeInfo GetCubeTypeOrDefault(CubeTypeID cubeId);
}

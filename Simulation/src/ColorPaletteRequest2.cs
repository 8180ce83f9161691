/// <summary>
/// Service request that answers with ColorPaletteData.
/// </summary>
internal interface ColorPaletteRequest2 : Svelto.ServiceLayer.IAnswerOnComplete<ColorPaletteData>, Svelto.ServiceLayer.IServiceRequest
{
}

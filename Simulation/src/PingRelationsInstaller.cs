/// <summary>
/// On construction, registers two relations with the base factory, each naming two request types
/// and a value type.
/// </summary>
internal sealed class PingRelationsInstaller : RequestRelationsFactory
{
    public PingRelationsInstaller()
    {
        AddRelation<ExposureRequest, ConfirmRequest, float>();
        AddRelation<PingRelationSource, BoolAnswerRequest, ProgressState>();
    }
}

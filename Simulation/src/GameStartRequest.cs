/*
 * Answers with the GameStart string of the scene's MapBasedAudioEvents object; when no such object
 * exists it reports failure instead, through a ServiceBehaviour that carries an exception.
 * SetAnswer has to be called before Execute, because Execute reads the stored answer.
 */
using Simulation;
using Svelto.ServiceLayer;

internal sealed class GameStartRequest : IAnswerOnComplete<string>, GetPlayerNameRequest, IServiceRequest
{
    IServiceAnswer<string> _answer;

    public void Execute()
    {
        var mapHelper = UnityEngine.Object.FindObjectOfType<MapBasedAudioEvents>();
        if (mapHelper == null)
        {
            // Failure is reported only when an answer with a failed handler is set; otherwise
            // Execute just returns without answering.
            if (_answer != null && _answer.failed != null)
            {
                ServiceBehaviour service = new ServiceBehaviour(BoltGameID.Rooms, BoltGameID.NetworkLevelSet);
                service.exceptionThrown = new System.Exception("[GetCurrentMapService::Execute] Missing MapBasedAudioEvent from scene!");
                _answer.failed(service);
            }
            return;
        }
        _answer.succeed(mapHelper.GameStart);
    }

    public IServiceRequest SetAnswer(IServiceAnswer<string> answer)
    {
        _answer = answer;

        return this;
    }
}

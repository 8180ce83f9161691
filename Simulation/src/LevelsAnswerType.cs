/// <summary>
/// Response value whose integer level is cast to and returned as a SocialReason code.
/// </summary>
internal sealed class LevelsAnswerType : ResponseData {
    public LevelsAnswerType(string name, string value, int level) : base(name, value, level) {
    }

    public SocialReason GetTypedValue() {
        return (SocialReason)GetLevel();
    }
}

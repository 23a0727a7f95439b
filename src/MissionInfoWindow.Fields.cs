public abstract partial class MissionInfoWindow
{
    protected abstract MatchSnapshot GenerateMatchSnapshot(MatchDifficulties _difficulty);
}

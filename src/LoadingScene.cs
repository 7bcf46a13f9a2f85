/// <summary>
/// The scenes Loading.Load can lead to (Loading joins the lobby for Lobby, a world room for Game,
/// an arena room for Arena). Lobby comes first, so it is also the default.
/// </summary>
public enum LoadingScene
{
    Lobby,
    Game,
    Arena
}

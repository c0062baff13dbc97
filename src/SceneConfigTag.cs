/// <summary>
/// Two string constants, compiled into any code that uses them.
/// </summary>
public class SceneConfigTag
{
    public const string StartGame = "StartGame";
    public const string MainScene = "MainScene_Dynamic";
}

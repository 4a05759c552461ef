/// <summary>The root name the game's scripts log through; every member is SAUnity.Logger's.</summary>
public class Logger : SAUnity.Logger
{
}

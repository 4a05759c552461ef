/// <summary>A session part that the session ticks every frame and disposes when it ends.</summary>
public interface ISessionManaged
{
    void Update();
    void Dispose();
}

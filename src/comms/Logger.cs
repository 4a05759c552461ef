namespace comms
{
    /// <summary>
    /// The logger as seen from the comms namespace; some comms files alias Logger to SAUnity.Logger,
    /// and this inner name keeps that alias from clashing with the root Logger.
    /// </summary>
    public class Logger : SAUnity.Logger
    {
    }
}

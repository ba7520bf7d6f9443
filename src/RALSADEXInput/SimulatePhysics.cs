namespace RALSADEXInput
{
    /// <summary>
    /// If false, the frame loop and StepPhysics don't simulate physics.
    /// </summary>
    public class SimulatePhysics : GlobalBooleanCommand<SimulatePhysics>
    {
    }
}

namespace RALSADEXInput
{
    /// <summary>
    /// If true, added models keep their legacy specular shaders.
    /// </summary>
    public class SetLegacyShaders : GlobalBooleanCommand<SetLegacyShaders>
    {
    }
}

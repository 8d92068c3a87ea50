namespace Pelrevan.CONEXIOD
{
    /// <summary>
    /// Anchors the resource set Pelrevan.CONEXIOD.ResourceConexIOD (ResourceConexIOD.resx). Only
    /// its assembly is used.
    /// </summary>
    internal class ResourceConexIOD
    {
    }
}

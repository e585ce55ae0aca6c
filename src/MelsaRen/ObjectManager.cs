/// <summary>
/// The engine's object factory, as far as the managed code calls it: new meshes of the engine's
/// mesh type. Declared in the global namespace like Module1, so that the name wins over
/// System.Runtime.Serialization.ObjectManager in files that import that namespace.
/// </summary>
internal static class ObjectManager
{
    /// <summary>
    /// A new empty mesh; whoever ends up holding it releases it with IMesh.Delete.
    /// </summary>
    internal static unsafe MelsaRen.IMesh* create_new_typed_mesh()
    {
        return Module1.CreateMesh();
    }
}

using MelsaRen;
using VelneBex;
using System;

public partial class MeshReferenceDotNet : IMeshReferenceDotNet
{
    private unsafe IMesh* _pMesh; //pointer to the wrapped mesh
    public unsafe IMesh* Target { get { return _pMesh; } }

    /// <summary>
    /// Only the pointer is stored. The mesh itself is not copied.
    /// </summary>
    public unsafe MeshReferenceDotNet(IMesh* pIMesh)
    {
        _pMesh = null;

        _pMesh = pIMesh;
    }

    // Release ownership of the underlying object. 
    public unsafe IMesh* Release()
    {
        IMesh* ret = _pMesh;
        _pMesh = null;
        return ret;
    }

    // Checks if the handle holds a mesh.
    public unsafe bool HasRef()
    {
        return _pMesh != null;
    }

    // Frees the held mesh and forgets it.
    private unsafe void FreeResources()
    {
        IMesh.Delete(_pMesh);
        _pMesh = null;
    }

    protected virtual void Dispose(bool disposing)
    {
        FreeResources();
    }

    public void Dispose()  // implement IDisposable
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

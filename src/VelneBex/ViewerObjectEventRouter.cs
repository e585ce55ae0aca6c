/*
 * Ties a source viewer object to a target so the source can route events to it, registering the
 * router through the source's internal add and remove methods. Both ends are held in
 * WeakReferenceT wrappers whose Target is read on each access, and a failing read counts as null.
 * The constructor activates at once; Activate always deregisters first, then registers only when
 * both ends exist and are different objects, and Dispose deactivates. Only routeMeshIndexType is
 * serialized; the references, the delegate and the active flag are not.
 */
namespace VelneBex;

using System;

[Serializable]
public class ViewerObjectEventRouter : IDisposable
{
    public enum RouteMeshIndexType
    {
        Invalidate,
        Identical,
        ByVertexNumbers,
        ByDelegateRouteMeshIndices,
    }

    /// <summary>
    /// The ids are passed by ref so a handler can rewrite them in place.
    /// </summary>
    public delegate void RouteMeshIndicesDelegate(ViewerObjectEventRouter r, ref int vertexId, ref int triangleId);

    [NonSerialized]
    public RouteMeshIndicesDelegate? RouteMeshIndices;

    public RouteMeshIndexType routeMeshIndexType;

    [NonSerialized]
    private bool m_Active;

    [NonSerialized]
    private readonly WeakReferenceT<ViewerObject> routeFromRef;

    [NonSerialized]
    private readonly WeakReferenceT<ViewerObject> routeToRef;

    public ViewerObjectEventRouter(ViewerObject routeFrom, ViewerObject routeTo, RouteMeshIndexType routeMeshIndexType)
    {
        this.routeMeshIndexType = routeMeshIndexType;
        routeFromRef = new WeakReferenceT<ViewerObject>(routeFrom);
        routeToRef = new WeakReferenceT<ViewerObject>(routeTo);
        Activate();
    }

    private void Release()
    {
        Deactivate();
    }

    public void Deactivate()
    {
        try
        {
            var viewerObject = RouteFrom;
            if (viewerObject == null)
            {
                return;
            }

            // Failures during removal are swallowed so deactivation still proceeds.
            viewerObject._____Intern_RemoveViewerObjectEventRouter(this);
        }
        catch (Exception)
        {
        }
        m_Active = false;
    }

    public void Activate()
    {
        // Deregisters first, so repeated activation does not register the router twice.
        Deactivate();
        var routeFrom = RouteFrom;
        var routeTo = RouteTo;
        // A router from an object to itself is never registered.
        if (routeFrom != null && routeTo != null && !ReferenceEquals(routeFrom, routeTo))
        {
            routeFrom._____Intern_AddViewerObjectEventRouter(this);
            m_Active = true;
        }

        GC.KeepAlive(this);
    }

    public ViewerObject? RouteFrom
    {
        get
        {
            try
            {
                return routeFromRef.Target;
            }
            catch (Exception)
            {
            }

            return null;
        }
    }

    public ViewerObject? RouteTo
    {
        get
        {
            try
            {
                return routeToRef.Target;
            }
            catch (Exception)
            {
            }

            return null;
        }
    }

    public bool IsActive
    {
        get => m_Active;
        // Setting true runs Activate, so IsActive reads back false when both ends are the same
        // object, since no registration takes place.
        set
        {
            if (!value)
            {
                Deactivate();
            }
            else
            {
                Activate();
            }
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        // Deactivates whether called from Dispose or not.
        Release();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

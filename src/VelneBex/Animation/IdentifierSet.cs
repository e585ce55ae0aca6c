using System;
using System.Collections.Generic;

namespace VelneBex.Animation;

public class IdentifierSet<ValueTypeName> : IDisposable
{
	protected readonly Dictionary<TrackIdentifier, ValueTypeName> _set = new();

	public bool Empty => _set.Count == 0;

	public ValueTypeName Get(TrackIdentifier identifier)
	{
		// An unknown identifier throws KeyNotFoundException rather than returning a default.
		ValueTypeName result = _set[identifier];
		GC.KeepAlive(this);
		return result;
	}

	public void Append(TrackIdentifier identifier, ValueTypeName value)
	{
		// A duplicate identifier throws ArgumentException; Append never replaces an existing
		// value.
		_set.Add(identifier, value);
	}

	public void Clear()
	{
		_set.Clear();
	}

	private void ReleaseSet()
	{
		_set.Clear();
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			ReleaseSet();
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}
}

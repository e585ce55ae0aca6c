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

	/// <summary>
	/// The value whose identifier names this viewer and value type; identifiers match by
	/// reference, as TrackIdentifier.Is does. None throws KeyNotFoundException, like the other
	/// Get.
	/// </summary>
	public ValueTypeName Get(Viewer viewer, ValueType valueType)
	{
		foreach (KeyValuePair<TrackIdentifier, ValueTypeName> entry in _set)
		{
			if (entry.Key.Is(viewer, valueType))
			{
				return entry.Value;
			}
		}
		throw new KeyNotFoundException("No entry for this viewer and value type");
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

/*
 * Wraps an int so it can be incremented and decremented atomically through Interlocked, while
 * plain reads, writes and conversions go through a volatile field.
 */
using System.Threading;
using System;


namespace VelneBex 
{
  [Serializable]
  public struct InterlockedInteger
  {
    public override string ToString()
    {
        return "" + Value;
    }

    public InterlockedInteger(int i)
	{
        Value = i;
	}

    public void set(int i)
	{
        Value = i;
	}

	public int get()
	{
        return Value;
	}

	/// <summary>
	/// Returns the value after the increment, so a Value of 4 yields 5.
	/// </summary>
	public int Increment() 
	{
        return Interlocked.Increment(ref Value);
	}

	public int Decrement()
	{
        return Interlocked.Decrement(ref Value);
	}

    public volatile int Value;  // this is important for memory model issues ...


    public static implicit operator int(InterlockedInteger it)
    {   
        return it.Value;
    }

    /// <summary>
    /// Being a struct, each conversion or assignment makes a copy, so Increment on a copy leaves
    /// the source unchanged.
    /// </summary>
    public static implicit operator InterlockedInteger(int v)
    {   
        return new InterlockedInteger(v);
    }

    public static bool operator <(InterlockedInteger i1, InterlockedInteger i2)
    {
        return (i1.Value < i2.Value);
    }  

    public static bool operator >(InterlockedInteger i1, InterlockedInteger i2)
    {
        return (i1.Value > i2.Value);
    }

  }
}

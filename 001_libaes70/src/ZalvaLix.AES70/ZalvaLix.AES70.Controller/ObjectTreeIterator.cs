using System;
using System.Collections;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller;

/// <summary>
/// Pre-order iterator. pos starts at -2. The first MoveNext sets it to -1 and yields start. Values
/// of 0 and above index start.Children, and each child's own iterator is drained before pos
/// advances.
/// </summary>
public class ObjectTreeIterator: IEnumerator<ObjectTree>
{
  private ObjectTree start;
  private IEnumerator<ObjectTree>? it;
  private int pos;

  // get object referred to by the current position
  public ObjectTree Current
  {
    get
    {
      // Before the first MoveNext, pos is -2 and it is null, so Current is null.
      if (pos == -1) return start;
      if (it != null) return it.Current;
      return null;
    }
  }

  object IEnumerator.Current { get => Current; }

  // Recursively move into the object tree in pre-order.  First we yield start,
  // with pos=-1, then we hand over to each individual child
  public bool MoveNext()
  {
    if ((it != null) && it.MoveNext()) return true;

    pos++;
    if (pos == -1) return true;
    if ((start.Children != null) && (pos < start.Children.Count))
    {
      it = start.Children[pos].GetEnumerator();
      return it.MoveNext();
    }
    return false;
  }

  // Create an iterator over object subtree starting at start
  public ObjectTreeIterator(ObjectTree start) 
  {
    this.start = start;
    Reset();
  }

  public void Reset()
  {
    it = null;
    pos = -2;
  }

  void IDisposable.Dispose() { }
}

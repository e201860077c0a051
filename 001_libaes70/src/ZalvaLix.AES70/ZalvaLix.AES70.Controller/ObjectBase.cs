using System;
using System.Collections.Generic;
using System.ComponentModel; // INotifyPropertyChanged

using System.Threading;
using System.Threading.Tasks;

using ZalvaLix.AES70;

namespace ZalvaLix.AES70.Controller;

/// <summary>
/// Shared base that supplies the lock guarding custom event accessors and a single channel for
/// reporting errors from work that nobody awaits.
/// </summary>
public class Base
{
  protected readonly object EventLock = new();

  // Both EventHandlers and Tasks do by default not re-throw exceptions for async
  // processing.  Even though awaiting a Task will throw the exception, awaits only
  // happen when the member function returns, which might happen before the Task is
  // completed and the exception is 'caught'.  For that matter, event handlers don't
  // return Tasks.  As such, we implement a uniform mechanism to communicate those
  // errors to the user, who has to subscribe to this event before initializing
  // the object tree
  public event EventHandler<Exception>? AsyncError;
  protected void OnAsyncError(Exception e)
  {
    AsyncError?.Invoke(this, e);
  }

  /// <summary>
  /// The continuation runs only when the task faults. t.Exception is an AggregateException wrapping
  /// the real cause. If nobody has subscribed to AsyncError, the error is dropped.
  /// </summary>
  protected void HandleAsyncError(Task task)
  {
    task.ContinueWith((Task t) => {OnAsyncError(t.Exception!);},
        TaskContinuationOptions.OnlyOnFaulted);
  }
}

public abstract class ObjectBase: Base
{
  public uint ObjectNumber;

  public Device device;

  public Device GetDevice() {return device;}

  public uint GetObjectNumber() {return ObjectNumber;}

  public static List<string> OcaPropertyNames() {return new List<string>();}

  public virtual string? GetOcaPropertyName(OcaPropertyID id){return null;}

  /// <summary>
  /// The cast throws InvalidCastException unless the concrete subclass also implements
  /// IRemoteObject.
  /// </summary>
  public async Task<ObjectTree> GetAllChildren()
  {
    ObjectTree tree = new((IRemoteObject)this);
    await tree.FetchChildren();
    return tree;
  }

  public virtual List<string> GetAllOcaPropertyNames() {return new List<string>();}

  public ObjectBase(Device device, uint ObjectNumber)
  {
    this.device = device;
    this.ObjectNumber = ObjectNumber;
  }

  public virtual OcaPropertyID? GetOcaPropertyID(string name){return null;}

  public virtual Task<bool> PropertyExists(OcaPropertyID id){return Task.FromResult(false);}

  /// <summary>
  /// An unknown name returns false without a round trip to the device.
  /// </summary>
  public Task<bool> PropertyExists(string name)
  {
    OcaPropertyID? id = GetOcaPropertyID(name);
    return id == null ? Task.FromResult(false) : PropertyExists((OcaPropertyID)id);
  }
}

public class ObjectPropertiesBase: Base, INotifyPropertyChanged
{
  protected ObjectBase o;
  
  public uint ObjectNumber {get => o.ObjectNumber;}
  
  public ObjectPropertiesBase(ObjectBase o)
  {
    this.o = o;
  }

  private int HandlerCount = 0;

  private void OcaPropertyChangedHandler(object? sender, Tuple<OcaPropertyID, Byte[], OcaPropertyChangeType> data)
  {
    SynchronizeAllPropertiesHandler(data.Item1, data.Item2, data.Item3);
  }

  /// <summary>
  /// Reference count of interested parties. Only the transition from 0 to 1 attaches the remote
  /// handler, and only the transition back to 0 detaches it, so each register must be matched by
  /// one unregister. Instances that are not OcaRootPropertiesBase only count.
  /// </summary>
  protected void RegisterPropertyChanged()
  {
    if (Interlocked.Increment(ref HandlerCount) == 1)
    {
      // We are only interested in OcaRoot properties, for which we install notifications
      if (this is OcaRootPropertiesBase)
        ((OcaRootBase)o).OcaPropertyChanged += OcaPropertyChangedHandler;
    }
  }

  protected void UnregisterPropertyChanged()
  {
    if (Interlocked.Decrement(ref HandlerCount) == 0)
    {
      if (this is OcaRootPropertiesBase)
        ((OcaRootBase)o).OcaPropertyChanged -= OcaPropertyChangedHandler;
    }
  }

  /// <summary>
  /// Each added listener counts as one registration, so the remote subscription stays alive while
  /// any PropertyChanged listener exists. Counting happens outside EventLock because it is atomic
  /// on its own.
  /// </summary>
  public new event PropertyChangedEventHandler? PropertyChanged
  {
    add
    {
      lock(EventLock) _PropertyChanged += value;
      RegisterPropertyChanged();
    }
    remove
    {
      lock(EventLock) _PropertyChanged -= value;
      UnregisterPropertyChanged();
    }
  }

  private event PropertyChangedEventHandler? _PropertyChanged;

  protected void OnPropertyChanged(string? propertyName = null)
  {
    _PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
  }

  public virtual List<Task> FetchAllProperties(HashSet<string>? blacklist = null)
  {
    return new List<Task>();
  }

  protected virtual void SynchronizeAllPropertiesHandler(OcaPropertyID ID,
      Byte[] data, OcaPropertyChangeType type)
  {
  }

  /// <summary>
  /// Registration comes before the fetch, so change notifications that arrive while the fetch is in
  /// flight still reach SynchronizeAllPropertiesHandler. Nothing here unregisters again.
  /// </summary>
  public virtual List<Task> SynchronizeAllProperties(HashSet<string>? blacklist = null)
  {
    RegisterPropertyChanged();
    return FetchAllProperties(blacklist);
  }

  public virtual Dictionary<string,object> GetAllOcaPropertyValues()
  {
    return new Dictionary<string,object>();
  }
}

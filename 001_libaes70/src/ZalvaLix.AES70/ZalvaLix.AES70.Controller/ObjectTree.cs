using System;
using System.Collections.Generic;
using System.Collections; // IEnumerable
using System.Linq;
using System.Threading.Tasks;

namespace ZalvaLix.AES70.Controller;

/// <summary>
/// Tree of remote objects. Enumerating it yields this node first and then each subtree in
/// pre-order.
/// </summary>
public class ObjectTree: IEnumerable<ObjectTree>
{
  public ObjectTree Parent;

  public List<ObjectTree> Children;

  public IRemoteObject Item; // type OcaRoot/OcaBlock

  private ObjectPropertiesBase? _properties = null;
  private TaskCompletionSource<ObjectPropertiesBase>? _properties_source = null;

  private Dictionary<string,ObjectTree>? _rolemap = null;
  private TaskCompletionSource<Dictionary<string,ObjectTree>>? _rolemap_source = null;

  /// <summary>
  /// Only one caller builds the map. The first caller installs _rolemap_source, and concurrent
  /// callers await its task. Success is cached in _rolemap. A failure clears the source so that a
  /// later call retries.
  /// </summary>
  public async Task<Dictionary<string,ObjectTree>> FetchRoleMap()
  {
    Dictionary<string,ObjectTree>? map = _rolemap;
    if (map != null) return map;
    TaskCompletionSource<Dictionary<string,ObjectTree>>? source;
    lock(this)
    {
      source = _rolemap_source;
      if (source == null)
        _rolemap_source = new TaskCompletionSource<Dictionary<string,ObjectTree>>();
    }
    if (source != null) return await source.Task;
    map = new Dictionary<string,ObjectTree>();
    if (Children != null && Children.Count > 0)
    {
      List<Task<string>> tasks = new();
      foreach (ObjectTree it in Children)
      {
        // Every child must be an OcaRootBase; otherwise the cast throws before any request is
        // sent.
        tasks.Add(((OcaRootBase)it.Item).GetRole());
      }
      try
      {
        await Task.WhenAll(tasks);
      }
      catch (Exception e)
      {
        lock(this)
        {
          source = _rolemap_source;
          _rolemap_source = null;
        }
        source?.SetException(e);
        throw;
      }
      int pos = 0;
      foreach(Task<string> t in tasks)
      {
        string role = t.Result;
        int idx = 0;
        // Duplicate roles get a counter suffix. For example, three children with role "Gain"
        // become "Gain", "Gain0" and "Gain1", in child order.
        while (map.ContainsKey(role)) // Role is not mandatory to be unique
        {
          role = t.Result+idx;
          idx++;
        }
        map.Add(role, Children[pos++]);
      }
    }
    lock(this)
    {
      source = _rolemap_source;
      _rolemap = map;
      _rolemap_source = null;
    }
    // This is non-null because only the caller that created the source reaches this point, and
    // only that caller clears it.
    source!.SetResult(map);
    return map;
  }

  // Note that in case of roles, we do not complain if there are multiple
  // objects with the same role.  We just select the first one.
  public async Task<T?> FindObject<T>(IEnumerable<string> path)
      where T: ObjectBase
  {
    // Each level consumes one role and recurses with the rest of the path. An unmatched role
    // yields null.
    foreach (string role in path)
    {
      Dictionary<string,ObjectTree> rolemap = await FetchRoleMap();
      if (rolemap.ContainsKey(role))
        return await rolemap[role].FindObject<T>(path.Skip(1));
      return null;
    }
    // If path is empty (as it is initially), we must return ourselves
    return Item as T;
  }
  public async Task<T?> FindObject<T>(params string[] path)
      where T: ObjectBase
  {
    // ArraySegment is not a string[], so this binds to the IEnumerable overload instead of
    // recursing into itself, and the array is not copied.
    return await FindObject<T>(new ArraySegment<string>(path));
  }

  // It is not recommended to use this function ever unless using blacklist,
  // because it will cause the data to be loaded for each property individually
  // if this function is used to retrieve them.  Instead, use ObjectPropertiesBase
  // and FetchProperties/SynchronizeAllProperties
  public async Task<ObjectPropertiesBase> FetchProperties(HashSet<string>? blacklist = null)
  {
    ObjectPropertiesBase? props = _properties;
    if (props != null) return props;
    // A blacklisted fetch bypasses the cache and the single-flight logic, so it hits the device on
    // every call.
    if (blacklist != null)
      return await Item.FetchProperties(blacklist);
    TaskCompletionSource<ObjectPropertiesBase>? source;
    lock(this)
    {
      source = _properties_source;
      if (source == null)
        _properties_source = new TaskCompletionSource<ObjectPropertiesBase>();
    }
    // Tasks only become non-null when we are the thread that must
    // create it.  In all other cases, we wait for (a copy) of that
    // task to get completed, returning the ObjectPropertiesBase
    if (source != null) return await source.Task;
    try
    {
      props = await Item.FetchProperties(null);
    }
    catch (Exception e)
    {
      lock(this)
      {
        source = _properties_source;
        _properties_source = null;
      }
      source?.SetException(e);
      throw;
    }
    lock(this)
    {
      _properties = props;
      source = _properties_source;
      _properties_source = null;
    }
    source?.SetResult(props);
    return _properties;
  }

  public ObjectTree(IRemoteObject Item, ObjectTree? Parent = null)
  {
    this.Item = Item;
    this.Parent = Parent;
  }

  protected ObjectTree Add(IRemoteObject Item)
  {
    return Add(new ObjectTree(Item, this));
  }

  protected ObjectTree Add(ObjectTree child)
  {
    if (Children == null) Children = new List<ObjectTree>();
    Children.Add(child);
    return child;
  }

  /// <summary>
  /// Every member's container must be this block or a member listed earlier. Otherwise the lookup
  /// throws KeyNotFoundException.
  /// </summary>
  private async Task<bool> FetchChildrenFaster()
  {
    Device dev = Item.GetDevice();
    if (!dev.supports_get_members_recursive) return false;
    // Try to use the GetMemberObjectIdentificationsRecursive method, which is quite a
    // bit faster than individually querying all items in the tree.
    object o = await ((OcaBlock)Item).TryGetMembersRecursive();
    if (o is OcaStatus st)
    {
      // The device does not implement this function properly, hence fall back to the
      // old mechanism which is supported by all devices
      dev.supports_get_members_recursive = false;
      return false;
    }
    OcaBlockMember[] members = (OcaBlockMember[])o;
    // Now that we know the members of all subdirectories, reassemble the tree.
    // children is a mapping from objects to their children in the OCA object tree
    Dictionary<uint, ObjectTree> children = new();
    // The top-level member is the block we invoked this method on.
    children[Item.GetObjectNumber()] = this;
    for (int i = 0; i < members.Length; i++)
    {
      IRemoteObject item = dev.CreateObject(members[i].MemberObjectIdentification);
      ObjectTree child = children[members[i].ContainerObjectNumber].Add(item);
      children[item.GetObjectNumber()] = child;
    }
    return true;
  }

  // Recurse through all the children, constructing the tree except property of
  // each single item.  FetchChildrenFaster triggers once.
  public async Task FetchChildren()
  {
    // The fast path builds the whole subtree in one request, so no recursion follows it. The slow
    // path queries the subtrees of siblings concurrently.
    if (!(Item is OcaBlock)) return; // leaf item has no children
    if (await FetchChildrenFaster()) return;
    IRemoteObject[] items = await ((OcaBlock)Item).GetChildren();
    List<Task> tasks = new();
    for (int i = 0; i < items.Length; i++)
    {
      ObjectTree o = Add(items[i]); // Create a ObjectTree with items[i] as Item
      tasks.Add(o.FetchChildren());
    }
    await Task.WhenAll(tasks);
  }

  /// <summary>
  /// Children stays null until the first Add.
  /// </summary>
  public bool HasChildren()
  {
    return Children != null && Children.Count > 0;
  }

  public IEnumerator<ObjectTree> GetEnumerator()
  {
    return new ObjectTreeIterator(this);
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return new ObjectTreeIterator(this);
  }
}

namespace ZalvaLix.AES70.Controller
{
  /// <summary>
  /// A wrapper around the properties of a remote <see cref="OcaDynamics"/> object.
  /// </summary>
  public class OcaDynamicsProperties: OcaDynamicsPropertiesBase, IRemoteProperties<OcaDynamics>
  {
    /// <inheritdoc cref="IRemoteProperties{T}.GetObject()"/>
    public OcaDynamics GetObject() { return (OcaDynamics)o; }
    
    
    /// <summary>
    /// Wraps the given remote object and keeps it as the base reference. GetObject casts that
    /// reference back to OcaDynamics.
    /// </summary>
    public OcaDynamicsProperties(OcaDynamics o)
      : base(o) {  }
  }
}

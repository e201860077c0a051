using System.Collections.Generic;


namespace ZalvaLix.AES70.Controller
{
  /// <summary>
  /// This class keeps a local, nullable copy of the fourteen properties of a remote dynamics
  /// object. Values start null and are filled by fetches or change notifications. Setters only send
  /// commands and never write the copies.
  /// </summary>
  public class OcaDynamicsPropertiesBase : OcaActuatorPropertiesBase
  {
    /// <summary>
    /// The object is expected to be an OcaDynamicsBase, because every fetch and setter casts it to
    /// that type.
    /// </summary>
    public OcaDynamicsPropertiesBase(ObjectBase o)
      : base(o) {  }
    
    /// <summary>
    /// This property represents - when true - whether or not the Dynamics object is currently processing signal by changing the gain
    /// (Triggered is True) or simply passing the signal through without change (Triggered is False).
    /// </summary>
    public bool? Triggered { get { return _Triggered; } }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<bool> TriggeredChanged
    {
      // The handler is combined under EventLock, but RegisterPropertyChanged runs after the lock
      // is released. Each add registers once and each remove unregisters once, keeping them paired
      // per subscription.
      add
      {
      	lock (EventLock)
      	  _TriggeredChanged += value;
      	RegisterPropertyChanged();
      }
      // The removal is done under the same EventLock as add, so concurrent add and remove cannot
      // lose a delegate.
      remove
      {
      	lock (EventLock)
      	  _TriggeredChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="Triggered"/>
    /// and observed for changes via the <see cref="TriggeredChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchTriggered()
    {
      // TryGet returns either the value or an OcaStatus instead of throwing. The status test must
      // therefore come before the cast below.
      var result = await ((OcaDynamicsBase)o).TryGetTriggered();
      if (result is OcaStatus s)
      {
        // NotImplemented means the device lacks this optional property. The fetch ends quietly and
        // Triggered keeps its previous value, null if never fetched. Every other status throws
        // CommandError.
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // This is an unboxing cast, so result must be a boxed bool here. Any other type throws
      // InvalidCastException.
      var triggered = (bool)result;
      // Going through OnTriggeredChanged updates the cache and raises both change notifications,
      // just as a device notification does.
      OnTriggeredChanged(triggered);
    }
    
    /// <summary>
    /// This property represents the gain applied to the signal during processing. When a Dynamics object is non-triggered, 
    /// the instantaneous Dynamic Gain will be 1.0 (0 dB) and the signal is passed through to an optional Summing Point 
    /// unchanged. On the other hand, when a Dynamics object is triggered, the Dynamic Gain can vary in the closed interval 
    /// [Dynamic Gain Floor, Dynamic Gain Ceiling] depending on the self-described behavior in response to input signal 
    /// level changes above or below the Dynamics Threshold. If a value is written with a Dynamic Gain Floor or Dynamic 
    /// Gain Ceiling populated, then the Dynamic Gain must be restricted to those limits. If a null is written, then it is 
    /// unlimited.
    /// </summary>
    public float? DynamicGain { get { return _DynamicGain; } }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<float> DynamicGainChanged
    {
      // This follows the same pattern as every other event here: combine under EventLock, then
      // register outside it.
      add
      {
      	lock (EventLock)
      	  _DynamicGainChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _DynamicGainChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="DynamicGain"/>
    /// and observed for changes via the <see cref="DynamicGainChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchDynamicGain()
    {
      // DynamicGain has no setter, so fetches and notifications are the only way its value
      // changes.
      var result = await ((OcaDynamicsBase)o).TryGetDynamicGain();
      if (result is OcaStatus s)
      {
        // On NotImplemented, DynamicGain stays null if it was never set. Callers must handle a
        // null reading even after a successful fetch.
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      var dynamicGain = (float)result;
      OnDynamicGainChanged(dynamicGain);
    }
    
    /// <summary>
    /// This property defines the response of the Dynamics object.
    /// </summary>
    public OcaDynamicsFunction? Function { get { return _Function; }
      set
      {
      	// Null cannot be sent to the device, so it is rejected before any command goes out. The
      	// exception is ArgumentException, not ArgumentNullException.
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	// The setter does not write _Function, so Function returns the old value until a
      	// notification or fetch passes the new one through OnFunctionChanged. The task goes to
      	// HandleAsyncError rather than being awaited, so the setter returns before the device
      	// replies.
      	HandleAsyncError(((OcaDynamicsBase) o).SetFunction(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<OcaDynamicsFunction> FunctionChanged
    {
      add
      {
      	lock (EventLock)
      	  _FunctionChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _FunctionChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="Function"/>
    /// and observed for changes via the <see cref="FunctionChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchFunction()
    {
      // Function is returned as a single value, not a range, so it has no Min or Max fields.
      var result = await ((OcaDynamicsBase)o).TryGetFunction();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      var function = (OcaDynamicsFunction)result;
      OnFunctionChanged(function);
    }
    
    /// <summary>
    /// These limits are written only by FetchRatio, raise no change event, and are left out of
    /// GetAllOcaPropertyValues.
    /// </summary>
    public float? MinRatio;
    public float? MaxRatio;
    /// <summary>
    /// This property defines the ratio of change of the output level to the input level for varying input levels.
    /// </summary>
    public float? Ratio { get { return _Ratio; }
      set
      {
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	// The setter does not check against MinRatio or MaxRatio. Any range enforcement is left to
      	// the device.
      	HandleAsyncError(((OcaDynamicsBase) o).SetRatio(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<float> RatioChanged
    {
      add
      {
      	lock (EventLock)
      	  _RatioChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _RatioChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="Ratio"/>
    /// and observed for changes via the <see cref="RatioChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchRatio()
    {
      var result = await ((OcaDynamicsBase)o).TryGetRatio();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // The device returns the current value and may also return a minimum and maximum, and Count
      // says how many arrived. With Count 1, MinRatio and MaxRatio keep what they held before,
      // which is null if they were never fetched.
      var ratio = (Arguments<float,float,float>)result;
      // RatioChanged fires before MinRatio and MaxRatio are assigned, so a handler reading the
      // limits sees the ones from the previous fetch.
      OnRatioChanged(ratio.Item1);
      if (ratio.Count > 1)
        MinRatio = ratio.Item2;
      if (ratio.Count > 2)
        MaxRatio = ratio.Item3;
    }
    
    /// <summary>
    /// These limits are written only by FetchThreshold, and they stay null when the device reports
    /// just the current value.
    /// </summary>
    public float? MinThreshold;
    public float? MaxThreshold;
    /// <summary>
    /// This property applies to the Peak detector. For the magnitude of the input signal relative to full scale greater than 0 dbFS, 
    /// the object is Triggered. For the magnitude of the input signal relative to full scale above the Dynamics Threshold and below or equal to 
    /// 0 dbFS, the object is Not Triggered and is not processing the input signal. For Dynamics Functions other than Expander, 
    /// the gain is unity, and for Expanders the gain varies in the closed interval [Dynamic Gain Floor, 1.0].
    /// <para>
    /// This property applies to the RMS detector and to the Quasi-Peak detector. 
    /// For the magnitude of input signal relative to full scale above the Dynamics Threshold, 
    /// the object is Triggered, and the gain varies in the closed interval [Dynamic Gain Floor, Dynamic Gain Ceiling]. 
    /// For the magnitude of the input signal relative to full scale below or equal to the Dynamics Threshold, 
    /// the object is not Triggered, and the Dynamic Gain is unity. In the above, 0 db may be replaced by an arbitrary 
    /// reference level defined in Section 5.3.31.
    /// </para>
    /// </summary>
    public OcaDBr? Threshold { get { return _Threshold; }
      set
      {
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	// Only the OcaDBr value is sent here. ThresholdPresentationUnits is a separate property
      	// and must be set on its own.
      	HandleAsyncError(((OcaDynamicsBase) o).SetThreshold(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<OcaDBr> ThresholdChanged
    {
      add
      {
      	lock (EventLock)
      	  _ThresholdChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _ThresholdChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="Threshold"/>
    /// and observed for changes via the <see cref="ThresholdChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchThreshold()
    {
      var result = await ((OcaDynamicsBase)o).TryGetThreshold();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // Threshold comes back as an OcaDBr, but its limits arrive as plain floats. MinThreshold and
      // MaxThreshold therefore carry no OcaDBr structure.
      var threshold = (Arguments<OcaDBr,float,float>)result;
      OnThresholdChanged(threshold.Item1);
      if (threshold.Count > 1)
        MinThreshold = threshold.Item2;
      if (threshold.Count > 2)
        MaxThreshold = threshold.Item3;
    }
    
    /// <summary>
    /// This property defines the presentation units of the Dynamics Threshold as dBFS (units = OcaDBr), dBu (units = OcaDBu), 
    /// dBV (units = OcaDBV), or dBr (units = OcaDBr). Once this parameter is set to dBr, the reference level can be specified 
    /// in the dBr Reference Level Conversion Method as described in Section 5.3.31.
    /// </summary>
    public OcaPresentationUnit? ThresholdPresentationUnits { get { return _ThresholdPresentationUnits; }
      set
      {
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	HandleAsyncError(((OcaDynamicsBase) o).SetThresholdPresentationUnits(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<OcaPresentationUnit> ThresholdPresentationUnitsChanged
    {
      add
      {
      	lock (EventLock)
      	  _ThresholdPresentationUnitsChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _ThresholdPresentationUnitsChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="ThresholdPresentationUnits"/>
    /// and observed for changes via the <see cref="ThresholdPresentationUnitsChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchThresholdPresentationUnits()
    {
      var result = await ((OcaDynamicsBase)o).TryGetThresholdPresentationUnits();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // Presentation units are a single enumerated value, so there is no range to store.
      var thresholdPresentationUnits = (OcaPresentationUnit)result;
      OnThresholdPresentationUnitsChanged(thresholdPresentationUnits);
    }
    
    /// <summary>
    /// This property defines the detection law used to control the gain response to the input signal's level. 
    /// <para>
    /// If the OcaLevelDetectionLaw enumeration displayed is set to OcaLW,Peak, the object detects the peak value
    /// of the input signal. The computation of the Dynamic Gain depends upon this law. The peak value of the
    /// signal is derived by simply comparing the magnitude of the current sample to the previous peak value.
    /// If the OcaLevelDetectionLaw enumeration displayed is set to OcaLW,RMS, the object detects the RMS value
    /// of the input signal. The computation of the Dynamic Gain depends upon this law.  
    /// </para>
    /// <para>
    /// If the OcaLevelDetectionLaw enumeration displayed is set to OcaLW,Implementation, the object implements
    /// an AES17-1998-conformant Quasi-Peak detector.  
    /// </para>
    /// </summary>
    public OcaLevelDetectionLaw? DetectorLaw { get { return _DetectorLaw; }
      set
      {
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	HandleAsyncError(((OcaDynamicsBase) o).SetDetectorLaw(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<OcaLevelDetectionLaw> DetectorLawChanged
    {
      add
      {
      	lock (EventLock)
      	  _DetectorLawChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _DetectorLawChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="DetectorLaw"/>
    /// and observed for changes via the <see cref="DetectorLawChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchDetectorLaw()
    {
      var result = await ((OcaDynamicsBase)o).TryGetDetectorLaw();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // The detector law is a single enumerated value without limits, just like Function.
      var detectorLaw = (OcaLevelDetectionLaw)result;
      OnDetectorLawChanged(detectorLaw);
    }
    
    /// <summary>
    /// These limits are written only by FetchAttackTime. A later fetch with fewer items leaves the
    /// old limits in place.
    /// </summary>
    public float? MinAttackTime;
    public float? MaxAttackTime;
    /// <summary>
    /// This property determines the attack time in seconds.
    /// </summary>
    public float? AttackTime { get { return _AttackTime; }
      set
      {
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	// The setter does not check against MinAttackTime or MaxAttackTime. The device decides
      	// whether the value is accepted.
      	HandleAsyncError(((OcaDynamicsBase) o).SetAttackTime(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<float> AttackTimeChanged
    {
      add
      {
      	lock (EventLock)
      	  _AttackTimeChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _AttackTimeChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="AttackTime"/>
    /// and observed for changes via the <see cref="AttackTimeChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchAttackTime()
    {
      var result = await ((OcaDynamicsBase)o).TryGetAttackTime();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // AttackTimeChanged fires before the limits are stored, so handlers see the limits from the
      // previous fetch.
      var attackTime = (Arguments<float,float,float>)result;
      OnAttackTimeChanged(attackTime.Item1);
      if (attackTime.Count > 1)
        MinAttackTime = attackTime.Item2;
      if (attackTime.Count > 2)
        MaxAttackTime = attackTime.Item3;
    }
    
    public float? MinReleaseTime;
    public float? MaxReleaseTime;
    /// <summary>
    /// This property determines the release time in seconds.
    /// </summary>
    public float? ReleaseTime { get { return _ReleaseTime; }
      set
      {
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	HandleAsyncError(((OcaDynamicsBase) o).SetReleaseTime(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<float> ReleaseTimeChanged
    {
      add
      {
      	lock (EventLock)
      	  _ReleaseTimeChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _ReleaseTimeChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="ReleaseTime"/>
    /// and observed for changes via the <see cref="ReleaseTimeChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchReleaseTime()
    {
      var result = await ((OcaDynamicsBase)o).TryGetReleaseTime();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // With Count 2, MinReleaseTime is updated and MaxReleaseTime keeps its previous value.
      var releaseTime = (Arguments<float,float,float>)result;
      OnReleaseTimeChanged(releaseTime.Item1);
      if (releaseTime.Count > 1)
        MinReleaseTime = releaseTime.Item2;
      if (releaseTime.Count > 2)
        MaxReleaseTime = releaseTime.Item3;
    }
    
    public float? MinHoldTime;
    public float? MaxHoldTime;
    /// <summary>
    /// This property determines the hold time in seconds.
    /// </summary>
    public float? HoldTime { get { return _HoldTime; }
      set
      {
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	HandleAsyncError(((OcaDynamicsBase) o).SetHoldTime(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<float> HoldTimeChanged
    {
      add
      {
      	lock (EventLock)
      	  _HoldTimeChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _HoldTimeChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="HoldTime"/>
    /// and observed for changes via the <see cref="HoldTimeChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchHoldTime()
    {
      var result = await ((OcaDynamicsBase)o).TryGetHoldTime();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // HoldTime follows the same three-item layout, with Item1 as the current value and Item2 and
      // Item3 as the optional limits.
      var holdTime = (Arguments<float,float,float>)result;
      OnHoldTimeChanged(holdTime.Item1);
      if (holdTime.Count > 1)
        MinHoldTime = holdTime.Item2;
      if (holdTime.Count > 2)
        MaxHoldTime = holdTime.Item3;
    }
    
    public float? MinDynamicGainCeiling;
    public float? MaxDynamicGainCeiling;
    /// <summary>
    /// This property determines the allowable maximum of the dynamic gain.
    /// </summary>
    public float? DynamicGainCeiling { get { return _DynamicGainCeiling; }
      set
      {
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	HandleAsyncError(((OcaDynamicsBase) o).SetDynamicGainCeiling(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<float> DynamicGainCeilingChanged
    {
      add
      {
      	lock (EventLock)
      	  _DynamicGainCeilingChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _DynamicGainCeilingChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="DynamicGainCeiling"/>
    /// and observed for changes via the <see cref="DynamicGainCeilingChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchDynamicGainCeiling()
    {
      var result = await ((OcaDynamicsBase)o).TryGetDynamicGainCeiling();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // The ceiling and the floor are fetched separately, so for a moment the cache can hold one
      // new and one old bound.
      var dynamicGainCeiling = (Arguments<float,float,float>)result;
      OnDynamicGainCeilingChanged(dynamicGainCeiling.Item1);
      if (dynamicGainCeiling.Count > 1)
        MinDynamicGainCeiling = dynamicGainCeiling.Item2;
      if (dynamicGainCeiling.Count > 2)
        MaxDynamicGainCeiling = dynamicGainCeiling.Item3;
    }
    
    public float? MinDynamicGainFloor;
    public float? MaxDynamicGainFloor;
    /// <summary>
    /// This property determines the allowable minimum of the Dynamic Gain.
    /// </summary>
    public float? DynamicGainFloor { get { return _DynamicGainFloor; }
      set
      {
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	HandleAsyncError(((OcaDynamicsBase) o).SetDynamicGainFloor(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<float> DynamicGainFloorChanged
    {
      add
      {
      	lock (EventLock)
      	  _DynamicGainFloorChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _DynamicGainFloorChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="DynamicGainFloor"/>
    /// and observed for changes via the <see cref="DynamicGainFloorChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchDynamicGainFloor()
    {
      var result = await ((OcaDynamicsBase)o).TryGetDynamicGainFloor();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // This cache does not check that the floor stays at or below the ceiling. Both are stored
      // exactly as received.
      var dynamicGainFloor = (Arguments<float,float,float>)result;
      OnDynamicGainFloorChanged(dynamicGainFloor.Item1);
      if (dynamicGainFloor.Count > 1)
        MinDynamicGainFloor = dynamicGainFloor.Item2;
      if (dynamicGainFloor.Count > 2)
        MaxDynamicGainFloor = dynamicGainFloor.Item3;
    }
    
    public float? MinKneeParameter;
    public float? MaxKneeParameter;
    /// <summary>
    /// This property determines the knee of the transfer characteristic.
    /// </summary>
    public float? KneeParameter { get { return _KneeParameter; }
      set
      {
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	HandleAsyncError(((OcaDynamicsBase) o).SetKneeParameter(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<float> KneeParameterChanged
    {
      add
      {
      	lock (EventLock)
      	  _KneeParameterChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _KneeParameterChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="KneeParameter"/>
    /// and observed for changes via the <see cref="KneeParameterChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchKneeParameter()
    {
      var result = await ((OcaDynamicsBase)o).TryGetKneeParameter();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // KneeParameter limits follow the same Count rule: a missing item leaves the old limit
      // unchanged.
      var kneeParameter = (Arguments<float,float,float>)result;
      OnKneeParameterChanged(kneeParameter.Item1);
      if (kneeParameter.Count > 1)
        MinKneeParameter = kneeParameter.Item2;
      if (kneeParameter.Count > 2)
        MaxKneeParameter = kneeParameter.Item3;
    }
    
    public float? MinSlope;
    public float? MaxSlope;
    /// <summary>
    /// This property determines the slope of the transfer characteristic.
    /// </summary>
    public float? Slope { get { return _Slope; }
      set
      {
      	if (value == null)
      	  throw new System.ArgumentException("Argument cannot be null.");
      	HandleAsyncError(((OcaDynamicsBase) o).SetSlope(value.Value));
      }
    }
    
    
    /// <summary>
    /// Raised when the local copy of the property's value has been changed.
    /// This can happen when the value is updated from the device,
    /// or when the local value is synchronized to it.
    /// <para>
    /// The event is raised from the thread that received the
    /// status notification containing the new value.
    /// This may be the <see cref="ObjectBase.Controller"/>'s
    /// <see cref="Connection.OcaController.MessageLoop()">MessageLoop()</see>
    /// thread, so be sure to properly offload the even handler, if necessary.
    /// </para>
    /// </summary>
    public event System.EventHandler<float> SlopeChanged
    {
      add
      {
      	lock (EventLock)
      	  _SlopeChanged += value;
      	RegisterPropertyChanged();
      }
      remove
      {
      	lock (EventLock)
      	  _SlopeChanged -= value;
      	UnregisterPropertyChanged();
      }
    }
    
    /// <summary>
    /// Asynchronously fetches the property value from the device,
    /// and updates the local copy, which can be read via <see cref="Slope"/>
    /// and observed for changes via the <see cref="SlopeChanged"/> event.
    /// </summary>
    public async System.Threading.Tasks.Task FetchSlope()
    {
      var result = await ((OcaDynamicsBase)o).TryGetSlope();
      if (result is OcaStatus s)
      {
        if (s == OcaStatus.NotImplemented)
          return;
        throw new CommandError(s);
      }

      // Slope limits are written after SlopeChanged fires, just as for the other ranged
      // properties.
      var slope = (Arguments<float,float,float>)result;
      OnSlopeChanged(slope.Item1);
      if (slope.Count > 1)
        MinSlope = slope.Item2;
      if (slope.Count > 2)
        MaxSlope = slope.Item3;
    }
    
    
    
    #pragma warning disable 67
    // Backing events
    private event System.EventHandler<bool> _TriggeredChanged;
    /// <summary>
    /// The backing field is written first, then the generic notification, then the typed event, so
    /// any handler reading Triggered already sees v. Handlers run on the calling thread without
    /// EventLock held.
    /// </summary>
    private void OnTriggeredChanged(bool v)
    {
      _Triggered = v;
      OnPropertyChanged("Triggered");
      // The null-conditional invoke reads the delegate once, so a handler removed on another
      // thread during the call cannot cause a null dereference here.
      _TriggeredChanged?.Invoke(this, v);
    }
    private event System.EventHandler<float> _DynamicGainChanged;
    private void OnDynamicGainChanged(float v)
    {
      _DynamicGain = v;
      OnPropertyChanged("DynamicGain");
      _DynamicGainChanged?.Invoke(this, v);
    }
    private event System.EventHandler<OcaDynamicsFunction> _FunctionChanged;
    private void OnFunctionChanged(OcaDynamicsFunction v)
    {
      _Function = v;
      OnPropertyChanged("Function");
      _FunctionChanged?.Invoke(this, v);
    }
    private event System.EventHandler<float> _RatioChanged;
    private void OnRatioChanged(float v)
    {
      _Ratio = v;
      OnPropertyChanged("Ratio");
      _RatioChanged?.Invoke(this, v);
    }
    /// <summary>
    /// This event carries the full OcaDBr value, so subscribers get the same structure the
    /// Threshold property returns.
    /// </summary>
    private event System.EventHandler<OcaDBr> _ThresholdChanged;
    private void OnThresholdChanged(OcaDBr v)
    {
      _Threshold = v;
      OnPropertyChanged("Threshold");
      _ThresholdChanged?.Invoke(this, v);
    }
    private event System.EventHandler<OcaPresentationUnit> _ThresholdPresentationUnitsChanged;
    private void OnThresholdPresentationUnitsChanged(OcaPresentationUnit v)
    {
      _ThresholdPresentationUnits = v;
      OnPropertyChanged("ThresholdPresentationUnits");
      _ThresholdPresentationUnitsChanged?.Invoke(this, v);
    }
    private event System.EventHandler<OcaLevelDetectionLaw> _DetectorLawChanged;
    private void OnDetectorLawChanged(OcaLevelDetectionLaw v)
    {
      _DetectorLaw = v;
      OnPropertyChanged("DetectorLaw");
      _DetectorLawChanged?.Invoke(this, v);
    }
    private event System.EventHandler<float> _AttackTimeChanged;
    private void OnAttackTimeChanged(float v)
    {
      _AttackTime = v;
      OnPropertyChanged("AttackTime");
      _AttackTimeChanged?.Invoke(this, v);
    }
    private event System.EventHandler<float> _ReleaseTimeChanged;
    private void OnReleaseTimeChanged(float v)
    {
      _ReleaseTime = v;
      OnPropertyChanged("ReleaseTime");
      _ReleaseTimeChanged?.Invoke(this, v);
    }
    private event System.EventHandler<float> _HoldTimeChanged;
    private void OnHoldTimeChanged(float v)
    {
      _HoldTime = v;
      OnPropertyChanged("HoldTime");
      _HoldTimeChanged?.Invoke(this, v);
    }
    private event System.EventHandler<float> _DynamicGainCeilingChanged;
    private void OnDynamicGainCeilingChanged(float v)
    {
      _DynamicGainCeiling = v;
      OnPropertyChanged("DynamicGainCeiling");
      _DynamicGainCeilingChanged?.Invoke(this, v);
    }
    private event System.EventHandler<float> _DynamicGainFloorChanged;
    private void OnDynamicGainFloorChanged(float v)
    {
      _DynamicGainFloor = v;
      OnPropertyChanged("DynamicGainFloor");
      _DynamicGainFloorChanged?.Invoke(this, v);
    }
    private event System.EventHandler<float> _KneeParameterChanged;
    private void OnKneeParameterChanged(float v)
    {
      _KneeParameter = v;
      OnPropertyChanged("KneeParameter");
      _KneeParameterChanged?.Invoke(this, v);
    }
    private event System.EventHandler<float> _SlopeChanged;
    private void OnSlopeChanged(float v)
    {
      _Slope = v;
      OnPropertyChanged("Slope");
      _SlopeChanged?.Invoke(this, v);
    }
    #pragma warning restore 67
    
    // Backing fields
    private bool? _Triggered;
    /// <summary>
    /// All backing fields stay null until a fetch or a CurrentChanged notification supplies a
    /// value, and no setter assigns them directly.
    /// </summary>
    private float? _DynamicGain;
    private OcaDynamicsFunction? _Function;
    private float? _Ratio;
    private OcaDBr? _Threshold;
    private OcaPresentationUnit? _ThresholdPresentationUnits;
    private OcaLevelDetectionLaw? _DetectorLaw;
    private float? _AttackTime;
    private float? _ReleaseTime;
    private float? _HoldTime;
    private float? _DynamicGainCeiling;
    private float? _DynamicGainFloor;
    private float? _KneeParameter;
    private float? _Slope;
    
    
    /// <summary>
    /// Synchronizes all properties that are marked for synchronization.
    /// <para>
    /// The given handler is called for every of them,
    /// where the first argument is the <see cref="OcaPropertyID"/>,
    /// the second is the raw property data, and the thrid is the
    /// <see cref="OcaPropertyChangeType"/>.
    /// </para>
    /// </summary>
    protected override void SynchronizeAllPropertiesHandler(OcaPropertyID ID, byte[] data, OcaPropertyChangeType type)
    {
      // Definition level 4 is this class, matching the four entries of ClassID. A higher level
      // belongs to a derived class, so those notifications are dropped before the switch can
      // misread their indices.
      if (ID.DefLevel > 4)
      	return;
    
      // Levels below 4 are inherited actuator properties and must go to the base handler. The
      // early return keeps their indices from reaching this switch, where index 1 would wrongly
      // become Triggered.
      if (ID.DefLevel < 4)
      {
      	base.SynchronizeAllPropertiesHandler(ID, data, type);
      	return;
      }

      // Property indices 1 to 14 follow the declaration order of this class, and any other index
      // is silently ignored. Renumbering a case would send device data into the wrong property.
      switch (ID.PropertyIndex)
      {
      case 1:
        // Decoding starts at offset 0 because data holds only this property's encoded value.
        OCP1.DecodeBoolean(data, 0, out bool Triggered);
      	// Only CurrentChanged updates the local copy. Any other change type is decoded and then
      	// discarded, so the Min and Max fields are refreshed only by the fetch methods, never by
      	// notifications.
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnTriggeredChanged(Triggered);
      	break;
      case 2:
        OCP1.DecodeSingle(data, 0, out float DynamicGain);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnDynamicGainChanged(DynamicGain);
      	break;
      case 3:
        // Enumerated properties decode through their own encoder types, not the OCP1 primitive
        // decoders used for floats and booleans.
        EncodersOcaDynamicsFunction.OCP1Decode(data, 0, out OcaDynamicsFunction Function);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnFunctionChanged(Function);
      	break;
      case 4:
        OCP1.DecodeSingle(data, 0, out float Ratio);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnRatioChanged(Ratio);
      	break;
      case 5:
        // Threshold is decoded as an OcaDBr structure rather than a plain float, matching the
        // OcaDBr type of its backing field and event.
        OcaDBr.OCP1Decode(data, 0, out OcaDBr Threshold);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnThresholdChanged(Threshold);
      	break;
      case 6:
        EncodersOcaPresentationUnit.OCP1Decode(data, 0, out OcaPresentationUnit ThresholdPresentationUnits);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnThresholdPresentationUnitsChanged(ThresholdPresentationUnits);
      	break;
      case 7:
        EncodersOcaLevelDetectionLaw.OCP1Decode(data, 0, out OcaLevelDetectionLaw DetectorLaw);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnDetectorLawChanged(DetectorLaw);
      	break;
      case 8:
        OCP1.DecodeSingle(data, 0, out float AttackTime);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnAttackTimeChanged(AttackTime);
      	break;
      case 9:
        OCP1.DecodeSingle(data, 0, out float ReleaseTime);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnReleaseTimeChanged(ReleaseTime);
      	break;
      case 10:
        OCP1.DecodeSingle(data, 0, out float HoldTime);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnHoldTimeChanged(HoldTime);
      	break;
      case 11:
        OCP1.DecodeSingle(data, 0, out float DynamicGainCeiling);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnDynamicGainCeilingChanged(DynamicGainCeiling);
      	break;
      case 12:
        OCP1.DecodeSingle(data, 0, out float DynamicGainFloor);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnDynamicGainFloorChanged(DynamicGainFloor);
      	break;
      case 13:
        OCP1.DecodeSingle(data, 0, out float KneeParameter);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnKneeParameterChanged(KneeParameter);
      	break;
      case 14:
        OCP1.DecodeSingle(data, 0, out float Slope);
      	if (type == OcaPropertyChangeType.CurrentChanged)
      	  OnSlopeChanged(Slope);
      	break;
      }
    }
    
    
    /// <summary>
    /// The class ID of the class.
    /// </summary>
    public static readonly ushort[] ClassID = { 1, 1, 1, 14 };
    
    /// <summary>
    /// The implemented version of the class.
    /// </summary>
    public static readonly ushort ClassVersion = 2;
    
    
    /// <summary>
    /// Each Fetch call starts its request at once. The tasks are returned unawaited, with the base
    /// ones first, and a CommandError shows up only when the caller awaits them. Names in blacklist
    /// must match property names exactly, and null fetches everything.
    /// </summary>
    public override List<System.Threading.Tasks.Task> FetchAllProperties(HashSet<string> blacklist = null)
    {
      // The base list is extended in place, so inherited fetches are included and come before this
      // class's fetches.
      var resultList = base.FetchAllProperties(blacklist);
      if ((blacklist == null) || (!blacklist.Contains("Triggered")))
        resultList.Add(FetchTriggered());
      if ((blacklist == null) || (!blacklist.Contains("DynamicGain")))
        resultList.Add(FetchDynamicGain());
      if ((blacklist == null) || (!blacklist.Contains("Function")))
        resultList.Add(FetchFunction());
      if ((blacklist == null) || (!blacklist.Contains("Ratio")))
        resultList.Add(FetchRatio());
      if ((blacklist == null) || (!blacklist.Contains("Threshold")))
        resultList.Add(FetchThreshold());
      if ((blacklist == null) || (!blacklist.Contains("ThresholdPresentationUnits")))
        resultList.Add(FetchThresholdPresentationUnits());
      if ((blacklist == null) || (!blacklist.Contains("DetectorLaw")))
        resultList.Add(FetchDetectorLaw());
      if ((blacklist == null) || (!blacklist.Contains("AttackTime")))
        resultList.Add(FetchAttackTime());
      if ((blacklist == null) || (!blacklist.Contains("ReleaseTime")))
        resultList.Add(FetchReleaseTime());
      if ((blacklist == null) || (!blacklist.Contains("HoldTime")))
        resultList.Add(FetchHoldTime());
      if ((blacklist == null) || (!blacklist.Contains("DynamicGainCeiling")))
        resultList.Add(FetchDynamicGainCeiling());
      if ((blacklist == null) || (!blacklist.Contains("DynamicGainFloor")))
        resultList.Add(FetchDynamicGainFloor());
      if ((blacklist == null) || (!blacklist.Contains("KneeParameter")))
        resultList.Add(FetchKneeParameter());
      if ((blacklist == null) || (!blacklist.Contains("Slope")))
        resultList.Add(FetchSlope());

      // The tasks can finish in any order, so change events for different properties may arrive
      // interleaved.
      return resultList;
    }
    
    
    /// <summary>
    /// Values are the cached nullable copies, and a property that was never fetched appears as
    /// null. Min and Max limits are not included.
    /// </summary>
    public override Dictionary<string, object> GetAllOcaPropertyValues()
    {
      // Dictionary.Add throws on a duplicate key, so the names added below must not repeat any key
      // the base already put in this dictionary.
      var resultDict = base.GetAllOcaPropertyValues();
      resultDict.Add("Triggered", Triggered);
      resultDict.Add("DynamicGain", DynamicGain);
      resultDict.Add("Function", Function);
      resultDict.Add("Ratio", Ratio);
      resultDict.Add("Threshold", Threshold);
      resultDict.Add("ThresholdPresentationUnits", ThresholdPresentationUnits);
      resultDict.Add("DetectorLaw", DetectorLaw);
      resultDict.Add("AttackTime", AttackTime);
      resultDict.Add("ReleaseTime", ReleaseTime);
      resultDict.Add("HoldTime", HoldTime);
      resultDict.Add("DynamicGainCeiling", DynamicGainCeiling);
      resultDict.Add("DynamicGainFloor", DynamicGainFloor);
      resultDict.Add("KneeParameter", KneeParameter);
      resultDict.Add("Slope", Slope);
      return resultDict;
    }
    
  }
}

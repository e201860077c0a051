using System.Collections.Generic;

using System.Linq;
using System;

namespace ZalvaLix.AES70.Controller {
	/// <summary>
	/// Represents a remote OcaNumericObserverBase
	/// </summary>
	// ClassID: OcaNumericObserverBaseClassID ( 1, 2, 4 ), Version: 2
	public class OcaNumericObserverBase : OcaAgentBase {
	    
	    /// <param name="device">The Device that contains the object</param>
	    /// <param name="ObjectNumber">The object number of the object</param>
	    public OcaNumericObserverBase(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber) {}
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetLastObservation method on the remote device. 
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetLastObservation() {
	        // The (3, 1) pair selects GetLastObservation at this class's definition level.
	        OcaMethodID methodID = new OcaMethodID(3, 1);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID);
	
	        // On failure the status itself is returned, so callers tell errors apart by checking
	        // whether the result is an OcaStatus.
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        Double lastObservation;
	        uint offset = 0;
	        // The reading is decoded as a Double and boxed. GetLastObservation unboxes with
	        // (Double), so the decoded type and the cast must match or the cast throws.
	        offset = OCP1.DecodeDouble(response.parameters.data, offset, out lastObservation);
	        return lastObservation;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetLastObservation method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<Double> GetLastObservation() {
	        Object retVal = await TryGetLastObservation();
	        // The Try method returns an OcaStatus only on a non-OK reply, so any OcaStatus seen
	        // here means failure.
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (Double)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetState method on the remote device. 
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetState() {
	        OcaMethodID methodID = new OcaMethodID(3, 2);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID);
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        OcaObserverState retVal;
	        uint offset = 0;
	        // The state goes through its enum encoder. The boxed value is an OcaObserverState,
	        // which is what GetState unboxes.
	        offset = EncodersOcaObserverState.OCP1Decode(response.parameters.data, offset, out retVal);
	        return retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetState method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<OcaObserverState> GetState() {
	        Object retVal = await TryGetState();
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (OcaObserverState)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetObservedProperty method on the remote device. 
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetObservedProperty() {
	        OcaMethodID methodID = new OcaMethodID(3, 3);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID);
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        OcaProperty retVal;
	        uint offset = 0;
	        // OcaProperty decodes itself from the reply body, starting at offset 0.
	        offset = OcaProperty.OCP1Decode(response.parameters.data, offset, out retVal);
	        return retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetObservedProperty method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<OcaProperty> GetObservedProperty() {
	        Object retVal = await TryGetObservedProperty();
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (OcaProperty)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetObservedProperty method on the remote device. 
	    /// <param name="property">The parameter to be sent to the remote device.</param>
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<OcaStatus> TrySetObservedProperty(OcaProperty property) {
	        OcaMethodID methodID = new OcaMethodID(3, 4);
	        // The buffer is fixed at 17 bytes. property.OCP1Encode must write no more than that,
	        // or it runs past the array.
	        const uint encodedLength = 17;
	        byte[] data = new byte[encodedLength];
	        uint offset = 0;
	        offset = property.OCP1Encode(data, offset);
	
	        // The count 1 must match the single encoded property.
	        Parameters parameters = new Parameters(1, data);
	
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID,
	            parameters);
	
	       // Only the status is returned; any parameters in the reply are ignored.
	       return response.status;
	
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetObservedProperty method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    public async System.Threading.Tasks.Task SetObservedProperty(OcaProperty property) {
	        OcaStatus retVal = await TrySetObservedProperty(property);
	        if (retVal != OcaStatus.OK) {
	            throw new CommandError(retVal);
	        }
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetThreshold method on the remote device. 
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetThreshold() {
	        OcaMethodID methodID = new OcaMethodID(3, 5);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID);
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        Double retVal;
	        uint offset = 0;
	        // The threshold is a Double on the wire, the same type SetThreshold writes.
	        offset = OCP1.DecodeDouble(response.parameters.data, offset, out retVal);
	        return retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetThreshold method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<Double> GetThreshold() {
	        Object retVal = await TryGetThreshold();
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (Double)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetThreshold method on the remote device. 
	    /// <param name="Threshold">The parameter to be sent to the remote device.</param>
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<OcaStatus> TrySetThreshold(Double Threshold) {
	        OcaMethodID methodID = new OcaMethodID(3, 6);
	        // 8 bytes, the encoded size of one Double.
	        const uint encodedLength = 8;
	        byte[] data = new byte[encodedLength];
	        uint offset = 0;
	        offset = OCP1.EncodeDouble(data, offset, Threshold);
	
	        Parameters parameters = new Parameters(1, data);
	
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID,
	            parameters);
	
	       return response.status;
	
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetThreshold method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    public async System.Threading.Tasks.Task SetThreshold(Double Threshold) {
	        OcaStatus retVal = await TrySetThreshold(Threshold);
	        if (retVal != OcaStatus.OK) {
	            throw new CommandError(retVal);
	        }
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetOperator method on the remote device. 
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetOperator() {
	        OcaMethodID methodID = new OcaMethodID(3, 7);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID);
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        OcaRelationalOperator retVal;
	        uint offset = 0;
	        // The operator goes through its enum encoder and is boxed as an OcaRelationalOperator
	        // for GetOperator to unbox.
	        offset = EncodersOcaRelationalOperator.OCP1Decode(response.parameters.data, offset, out retVal);
	        return retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetOperator method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<OcaRelationalOperator> GetOperator() {
	        Object retVal = await TryGetOperator();
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (OcaRelationalOperator)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetOperator method on the remote device. 
	    /// <param name="_operator">The parameter to be sent to the remote device.</param>
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<OcaStatus> TrySetOperator(OcaRelationalOperator _operator) {
	        OcaMethodID methodID = new OcaMethodID(3, 8);
	        // The operator is written into a single byte, so this fixed buffer relies on its
	        // encoder writing exactly one byte.
	        const uint encodedLength = 1;
	        byte[] data = new byte[encodedLength];
	        uint offset = 0;
	        offset = EncodersOcaRelationalOperator.OCP1Encode(data, offset, _operator);
	
	        Parameters parameters = new Parameters(1, data);
	
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID,
	            parameters);
	
	       return response.status;
	
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetOperator method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    public async System.Threading.Tasks.Task SetOperator(OcaRelationalOperator _operator) {
	        OcaStatus retVal = await TrySetOperator(_operator);
	        if (retVal != OcaStatus.OK) {
	            throw new CommandError(retVal);
	        }
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetTwoWay method on the remote device. 
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetTwoWay() {
	        OcaMethodID methodID = new OcaMethodID(3, 9);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID);
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        Boolean retVal;
	        uint offset = 0;
	        // Boxed as Boolean; GetTwoWay unboxes to that exact type.
	        offset = OCP1.DecodeBoolean(response.parameters.data, offset, out retVal);
	        return retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetTwoWay method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<Boolean> GetTwoWay() {
	        Object retVal = await TryGetTwoWay();
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (Boolean)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetTwoWay method on the remote device. 
	    /// <param name="twoWay">The parameter to be sent to the remote device.</param>
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<OcaStatus> TrySetTwoWay(Boolean twoWay) {
	        OcaMethodID methodID = new OcaMethodID(3, 10);
	        // One byte holds the encoded Boolean.
	        const uint encodedLength = 1;
	        byte[] data = new byte[encodedLength];
	        uint offset = 0;
	        offset = OCP1.EncodeBoolean(data, offset, twoWay);
	
	        Parameters parameters = new Parameters(1, data);
	
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID,
	            parameters);
	
	       return response.status;
	
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetTwoWay method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    public async System.Threading.Tasks.Task SetTwoWay(Boolean twoWay) {
	        OcaStatus retVal = await TrySetTwoWay(twoWay);
	        if (retVal != OcaStatus.OK) {
	            throw new CommandError(retVal);
	        }
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetHysteresis method on the remote device. 
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetHysteresis() {
	        OcaMethodID methodID = new OcaMethodID(3, 11);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID);
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        Double retVal;
	        uint offset = 0;
	        offset = OCP1.DecodeDouble(response.parameters.data, offset, out retVal);
	        return retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetHysteresis method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<Double> GetHysteresis() {
	        Object retVal = await TryGetHysteresis();
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (Double)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetHysteresis method on the remote device. 
	    /// <param name="hysteresis">The parameter to be sent to the remote device.</param>
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<OcaStatus> TrySetHysteresis(Double hysteresis) {
	        OcaMethodID methodID = new OcaMethodID(3, 12);
	        // 8 bytes, the encoded size of one Double.
	        const uint encodedLength = 8;
	        byte[] data = new byte[encodedLength];
	        uint offset = 0;
	        offset = OCP1.EncodeDouble(data, offset, hysteresis);
	
	        Parameters parameters = new Parameters(1, data);
	
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID,
	            parameters);
	
	       return response.status;
	
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetHysteresis method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    public async System.Threading.Tasks.Task SetHysteresis(Double hysteresis) {
	        OcaStatus retVal = await TrySetHysteresis(hysteresis);
	        if (retVal != OcaStatus.OK) {
	            throw new CommandError(retVal);
	        }
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetPeriod method on the remote device. 
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetPeriod() {
	        OcaMethodID methodID = new OcaMethodID(3, 13);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID);
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        Single retVal;
	        uint offset = 0;
	        // The period is a Single, not a Double like the threshold and hysteresis. GetPeriod
	        // unboxes with (Single), and a (Double) cast on this box would throw.
	        offset = OCP1.DecodeSingle(response.parameters.data, offset, out retVal);
	        return retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase GetPeriod method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<Single> GetPeriod() {
	        Object retVal = await TryGetPeriod();
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (Single)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetPeriod method on the remote device. 
	    /// <param name="period">The parameter to be sent to the remote device.</param>
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<OcaStatus> TrySetPeriod(Single period) {
	        OcaMethodID methodID = new OcaMethodID(3, 14);
	        // 4 bytes, the encoded size of one Single.
	        const uint encodedLength = 4;
	        byte[] data = new byte[encodedLength];
	        uint offset = 0;
	        offset = OCP1.EncodeSingle(data, offset, period);
	
	        Parameters parameters = new Parameters(1, data);
	
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID,
	            parameters);
	
	       return response.status;
	
	    }
	
	    /// <summary>
	    /// Invokes the OcaNumericObserverBase SetPeriod method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    public async System.Threading.Tasks.Task SetPeriod(Single period) {
	        OcaStatus retVal = await TrySetPeriod(period);
	        if (retVal != OcaStatus.OK) {
	            throw new CommandError(retVal);
	        }
	    }
	
	
	    /// <summary>
	    /// Event that is invoked when the Observation event is received.
	    /// 
	    /// The events actual value can be filtered by subscribing to the <see cref="Observation"/> 
	    /// event instead.
	    /// </summary>
	    private event EventHandler<Tuple<OcaEvent, Double>> _Observation;
	    private void _ObservationHandler(Object sender, Parameters p) {
	        // The delegate is copied first so that a concurrent unsubscribe between the null check
	        // and the call cannot cause a null invoke.
	        EventHandler<Tuple<OcaEvent, Double>> handler = _Observation;
	        // With no listeners the payload is not decoded at all.
	        if (handler == null) {
	           return;
	        }
	
	        uint offset = 0;
	        OcaEvent _event;
	        // Payload layout is the OcaEvent first and then the Double reading. The reading is
	        // decoded at the offset the event decode returns.
	        offset = OcaEvent.OCP1Decode(p.data, offset, out _event);
	        Double reading;
	        offset = OCP1.DecodeDouble(p.data, offset, out reading);
	
	
	        handler(this, new Tuple<OcaEvent, Double>(_event, reading));
	    }
	
	    /// <summary>
	    /// Event that is invoked when the OcaNumericObserverBase.Observation event is received  
	    /// </summary> 
	    public event EventHandler<Tuple<OcaEvent, Double>> Observation {
	        add {
	            // EventLock keeps the first-subscriber check and the add atomic, so two concurrent
	            // adds cannot both subscribe on the device.
	            lock(EventLock) {
	                if (_Observation == null) {
	                    // Only the first local handler triggers a device subscription; later
	                    // handlers just join the delegate. The subscribe task is not awaited here.
	                    // Its failure goes to HandleAsyncError, and the handler is added either
	                    // way.
	                    HandleAsyncError(
	                        device.Subscribe(
	                            new OcaEvent(ObjectNumber, new OcaEventID(3, 1) /* OcaNumericObserverBase.Observation */),
	                            _ObservationHandler
	                        ));
	                }
	                _Observation += value;
	            }
	        }
	        remove {
	            lock(EventLock) {
	                _Observation -= value;
	                // The device subscription is dropped once the last local handler is gone.
	                if (_Observation == null) {
	                    HandleAsyncError(
	                        device.Unsubscribe(
	                            new OcaEvent(ObjectNumber, new OcaEventID( 3, 1 ) /* OcaNumericObserverBase.Observation */),
	                            _ObservationHandler
	                        ));
	                }
	            }
	        }
	    }
	
	    /// Returns the names of the class properties
	    public new static List<string> OcaPropertyNames() {
	        // Base-level names come first, and this level's seven names follow in property-index
	        // order, 1 to 7.
	        List<string> names = OcaAgentBase.OcaPropertyNames();
	        names.Add("State");
	        names.Add("ObservedProperty");
	        names.Add("Threshold");
	        names.Add("Operator");
	        names.Add("TwoWay");
	        names.Add("Hysteresis");
	        names.Add("Period");
	        return names;
	    }
	    // Converts from an OcaPropertyID to the string name of the property
	    public override string GetOcaPropertyName(OcaPropertyID id) {
	        // Levels above 3 belong to derived classes this type does not know, so no name is
	        // returned.
	        if (id.DefLevel > 3) return null;
	        if (id.DefLevel < 3) return base.GetOcaPropertyName(id);
	        if (id.PropertyIndex == 1)
	            return "State";
	        if (id.PropertyIndex == 2)
	            return "ObservedProperty";
	        if (id.PropertyIndex == 3)
	            return "Threshold";
	        if (id.PropertyIndex == 4)
	            return "Operator";
	        if (id.PropertyIndex == 5)
	            return "TwoWay";
	        if (id.PropertyIndex == 6)
	            return "Hysteresis";
	        if (id.PropertyIndex == 7)
	            return "Period";
	        return null;
	    }
	    
	    // Converts from a string name of the property to an OcaPropertyID
	    public override OcaPropertyID? GetOcaPropertyID(string name) {
	        switch (name) {
	            case "State": return new OcaPropertyID(3, 1);
	            case "ObservedProperty": return new OcaPropertyID(3, 2);
	            case "Threshold": return new OcaPropertyID(3, 3);
	            case "Operator": return new OcaPropertyID(3, 4);
	            case "TwoWay": return new OcaPropertyID(3, 5);
	            case "Hysteresis": return new OcaPropertyID(3, 6);
	            case "Period": return new OcaPropertyID(3, 7);
	            default: 
	                return base.GetOcaPropertyID(name);
	        }
	    }
	
	    /// <summary>
	    /// `new` hides the base ClassID. Which value a caller sees depends on the static type it is
	    /// read through.
	    /// </summary>
	    public new static readonly ushort[] ClassID = { 1, 2, 4 };
	    public new static readonly ushort ClassVersion = 2;
	    
	    // Returns the names of all properties, such as OcaPropertyNames but including those from base classes
	    public override List<string> GetAllOcaPropertyNames() {
	           // OcaPropertyNames already starts from the base list, so this covers every level.
	           return OcaPropertyNames();
	    }
	
	    /// <summary>
	    /// Returns whether the provided property exists on the remote object.
	    /// </summary>
	    /// <returns>true if the object supports the property, false otherwise.</returns>
	    /// <exceptions cref="CommandError">any exception besides NotImplemnted</exceptions>
	    public override async System.Threading.Tasks.Task<bool> PropertyExists(OcaPropertyID id) {
	        // Levels above 3 cannot exist on this class, so no device call is made.
	        if (id.DefLevel > 3) return false;
	        if (id.DefLevel < 3) return await base.PropertyExists(id);
	        Parameters parameters;
	        Response response;
	
	        // The probe getters take no arguments, so an empty parameter set is sent.
	        parameters = new Parameters();
	            
	        // Existence is probed by calling each property's getter. Property indexes do not equal
	        // method indexes. Method 1 is GetLastObservation, so State (index 1) uses method 2.
	        // Threshold (index 3) uses GetThreshold (3, 5), and Period (index 7) uses GetPeriod
	        // (3, 13).
	        if (id.PropertyIndex == 1) /* OcaNumericObserverBase.State */ {
	            response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), parameters);
	        } else 
	        if (id.PropertyIndex == 2) /* OcaNumericObserverBase.ObservedProperty */ {
	            response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), parameters);
	        } else 
	        if (id.PropertyIndex == 3) /* OcaNumericObserverBase.Threshold */ {
	            response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), parameters);
	        } else 
	        if (id.PropertyIndex == 4) /* OcaNumericObserverBase.Operator */ {
	            response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), parameters);
	        } else 
	        if (id.PropertyIndex == 5) /* OcaNumericObserverBase.TwoWay */ {
	            response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), parameters);
	        } else 
	        if (id.PropertyIndex == 6) /* OcaNumericObserverBase.Hysteresis */ {
	            response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), parameters);
	        } else 
	        if (id.PropertyIndex == 7) /* OcaNumericObserverBase.Period */ {
	            response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 13), parameters);
	        } else {
	            // Indexes without a mapped getter report false without contacting the device.
	            return false;
	        }
	
	        if (response.status == OcaStatus.OK) {
	            return true;
	        }
	
	        // NotImplemented means the property is absent. Every other non-OK status is raised as
	        // a CommandError.
	        if (response.status == OcaStatus.NotImplemented) {
	            return false;
	        }
	
	        throw new CommandError(response.status);
	
	    }
	} // class OcaNumericObserverBase
} // namespace

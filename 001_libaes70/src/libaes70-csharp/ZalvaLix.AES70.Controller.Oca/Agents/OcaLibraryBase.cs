using System.Collections.Generic;

using System.Linq;
using System;

namespace ZalvaLix.AES70.Controller {
	/// <summary>
	/// Represents a remote OcaLibraryBase
	/// </summary>
	// ClassID: OcaLibraryBaseClassID ( 1, 2, 5 ), Version: 2
	public class OcaLibraryBase : OcaAgentBase {
	    
	    /// <param name="device">The Device that contains the object</param>
	    /// <param name="ObjectNumber">The object number of the object</param>
	    public OcaLibraryBase(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber) {}
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase AddVolume method on the remote device. 
	    /// <param name="Volume">The parameter to be sent to the remote device.</param>
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryAddVolume(OcaLibVol Volume) {
	        OcaMethodID methodID = new OcaMethodID(3, 1);
	        uint encodedLength = 0;
	        encodedLength += Volume.OCP1EncodedLength();
	        byte[] data = new byte[encodedLength];
	        uint offset = 0;
	        offset = Volume.OCP1Encode(data, offset);
	
	        Parameters parameters = new Parameters(1, data);
	
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID,
	            parameters);
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        UInt32 retVal;
	        offset = 0;
	        offset = OCP1.DecodeUInt32(response.parameters.data, offset, out retVal);
	        return retVal;
	        
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase AddVolume method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<UInt32> AddVolume(OcaLibVol Volume) {
	        Object retVal = await TryAddVolume(Volume);
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (UInt32)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase ReplaceVolume method on the remote device. 
	    /// <param name="ID">The parameter to be sent to the remote device.</param>
	    /// <param name="Volume">The parameter to be sent to the remote device.</param>
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<OcaStatus> TryReplaceVolume(UInt32 ID, OcaLibVol Volume) {
	        OcaMethodID methodID = new OcaMethodID(3, 2);
	        uint encodedLength = 0;
	        encodedLength += 4;
	        encodedLength += Volume.OCP1EncodedLength();
	        byte[] data = new byte[encodedLength];
	        uint offset = 0;
	        offset = OCP1.EncodeUInt32(data, offset, ID);
	        offset = Volume.OCP1Encode(data, offset);
	
	        Parameters parameters = new Parameters(2, data);
	
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID,
	            parameters);
	
	       return response.status;
	
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase ReplaceVolume method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    public async System.Threading.Tasks.Task ReplaceVolume(UInt32 ID, OcaLibVol Volume) {
	        OcaStatus retVal = await TryReplaceVolume(ID, Volume);
	        if (retVal != OcaStatus.OK) {
	            throw new CommandError(retVal);
	        }
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase DeleteVolume method on the remote device. 
	    /// <param name="ID">The parameter to be sent to the remote device.</param>
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<OcaStatus> TryDeleteVolume(UInt32 ID) {
	        OcaMethodID methodID = new OcaMethodID(3, 3);
	        uint encodedLength = 0;
	        encodedLength += 4;
	        byte[] data = new byte[encodedLength];
	        uint offset = 0;
	        offset = OCP1.EncodeUInt32(data, offset, ID);
	
	        Parameters parameters = new Parameters(1, data);
	
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID,
	            parameters);
	
	       return response.status;
	
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase DeleteVolume method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    public async System.Threading.Tasks.Task DeleteVolume(UInt32 ID) {
	        OcaStatus retVal = await TryDeleteVolume(ID);
	        if (retVal != OcaStatus.OK) {
	            throw new CommandError(retVal);
	        }
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase GetVolume method on the remote device. 
	    /// <param name="ID">The parameter to be sent to the remote device.</param>
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetVolume(UInt32 ID) {
	        OcaMethodID methodID = new OcaMethodID(3, 4);
	        byte[] data = new byte[4];
	        OCP1.EncodeUInt32(data, 0, ID);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID,
	            new Parameters(1, data));
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        OcaLibVol retVal;
	        uint offset = 0;
	        offset = OcaLibVol.OCP1Decode(response.parameters.data, offset, out retVal);
	        return retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase GetVolume method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<OcaLibVol> GetVolume(UInt32 ID) {
	        Object retVal = await TryGetVolume(ID);
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (OcaLibVol)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase GetVolumeCount method on the remote device. 
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetVolumeCount() {
	        OcaMethodID methodID = new OcaMethodID(3, 5);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID);
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        UInt16 retVal;
	        uint offset = 0;
	        offset = OCP1.DecodeUInt16(response.parameters.data, offset, out retVal);
	        return retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase GetVolumeCount method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<UInt16> GetVolumeCount() {
	        Object retVal = await TryGetVolumeCount();
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (UInt16)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase GetVolumes method on the remote device. 
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetVolumes() {
	        OcaMethodID methodID = new OcaMethodID(3, 6);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID);
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        Dictionary<UInt32, OcaLibVol> retVal;
	        uint offset = 0;
	        offset = OCP1.DecodeMap(response.parameters.data, offset, out retVal, OCP1.DecodeUInt32, OcaLibVol.OCP1Decode);
	        return retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase GetVolumes method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<Dictionary<UInt32, OcaLibVol>> GetVolumes() {
	        Object retVal = await TryGetVolumes();
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (Dictionary<UInt32, OcaLibVol>)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase GetAccess method on the remote device. 
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<Object> TryGetAccess() {
	        OcaMethodID methodID = new OcaMethodID(3, 7);
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID);
	
	        if (response.status != OcaStatus.OK) {
	            return response.status;
	        }
	
	        OcaLibAccess retVal;
	        uint offset = 0;
	        offset = EncodersOcaLibAccess.OCP1Decode(response.parameters.data, offset, out retVal);
	        return retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase GetAccess method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    /// <returns>Returns the value of the method.</returns>
	    public async System.Threading.Tasks.Task<OcaLibAccess> GetAccess() {
	        Object retVal = await TryGetAccess();
	        if (retVal is OcaStatus && (OcaStatus)retVal != OcaStatus.OK) {
	            throw new CommandError((OcaStatus)retVal);
	        }
	        
	        return (OcaLibAccess)retVal;
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase SetAccess method on the remote device. 
	    /// <param name="Access">The parameter to be sent to the remote device.</param>
	    /// </summary>
	    /// <returns>Returns either an OcaStatus if there was an error, or the return value on success.</returns>
	    public async System.Threading.Tasks.Task<OcaStatus> TrySetAccess(OcaLibAccess Access) {
	        OcaMethodID methodID = new OcaMethodID(3, 8);
	        const uint encodedLength = 1;
	        byte[] data = new byte[encodedLength];
	        uint offset = 0;
	        offset = EncodersOcaLibAccess.OCP1Encode(data, offset, Access);
	
	        Parameters parameters = new Parameters(1, data);
	
	        Response response = await device.SendCommandRrq(
	            ObjectNumber,
	            methodID,
	            parameters);
	
	       return response.status;
	
	    }
	
	    /// <summary>
	    /// Invokes the OcaLibraryBase SetAccess method on the remote device. 
	    /// </summary>
	    /// <exception cref="CommandError">If there was an error retrieving the value.</exception>
	    public async System.Threading.Tasks.Task SetAccess(OcaLibAccess Access) {
	        OcaStatus retVal = await TrySetAccess(Access);
	        if (retVal != OcaStatus.OK) {
	            throw new CommandError(retVal);
	        }
	    }
	
	
	    /// <summary>
	    /// Event that is invoked when the OcaLibVolChanged event is received.
	    /// 
	    /// The events actual value can be filtered by subscribing to the <see cref="OcaLibVolChanged"/> 
	    /// event instead.
	    /// </summary>
	    private event EventHandler<Tuple<UInt32, OcaPropertyChangeType>> _OcaLibVolChanged;
	    private void _OcaLibVolChangedHandler(Object sender, Parameters p) {
	        EventHandler<Tuple<UInt32, OcaPropertyChangeType>> handler = _OcaLibVolChanged;
	        if (handler == null) {
	           return;
	        }
	
	        uint offset = 0;
	        UInt32 volumeID;
	        offset = OCP1.DecodeUInt32(p.data, offset, out volumeID);
	        OcaPropertyChangeType changeType;
	        offset = EncodersOcaPropertyChangeType.OCP1Decode(p.data, offset, out changeType);
	
	
	        handler(this, new Tuple<UInt32, OcaPropertyChangeType>(volumeID, changeType));
	    }
	
	    /// <summary>
	    /// Event that is invoked when the OcaLibraryBase.OcaLibVolChanged event is received  
	    /// </summary> 
	    public event EventHandler<Tuple<UInt32, OcaPropertyChangeType>> OcaLibVolChanged {
	        add {
	            lock(EventLock) {
	                if (_OcaLibVolChanged == null) {
	                    HandleAsyncError(
	                        device.Subscribe(
	                            new OcaEvent(ObjectNumber, new OcaEventID(3, 1) /* OcaLibraryBase.OcaLibVolChanged */),
	                            _OcaLibVolChangedHandler
	                        ));
	                }
	                _OcaLibVolChanged += value;
	            }
	        }
	        remove {
	            lock(EventLock) {
	                _OcaLibVolChanged -= value;
	                if (_OcaLibVolChanged == null) {
	                    HandleAsyncError(
	                        device.Unsubscribe(
	                            new OcaEvent(ObjectNumber, new OcaEventID( 3, 1 ) /* OcaLibraryBase.OcaLibVolChanged */),
	                            _OcaLibVolChangedHandler
	                        ));
	                }
	            }
	        }
	    }
	
	    /// Returns the names of the class properties
	    public new static List<string> OcaPropertyNames() {
	        List<string> names = OcaAgentBase.OcaPropertyNames();
	        names.Add("Access");
	        names.Add("Volumes");
	        return names;
	    }
	    // Converts from an OcaPropertyID to the string name of the property
	    public override string GetOcaPropertyName(OcaPropertyID id) {
	        if (id.DefLevel > 3) return null;
	        if (id.DefLevel < 3) return base.GetOcaPropertyName(id);
	        if (id.PropertyIndex == 1)
	            return "VolumeType";
	        if (id.PropertyIndex == 2)
	            return "Access";
	        if (id.PropertyIndex == 3)
	            return "Volumes";
	        return null;
	    }
	    
	    // Converts from a string name of the property to an OcaPropertyID
	    public override OcaPropertyID? GetOcaPropertyID(string name) {
	        switch (name) {
	            case "VolumeType": return new OcaPropertyID(3, 1);
	            case "Access": return new OcaPropertyID(3, 2);
	            case "Volumes": return new OcaPropertyID(3, 3);
	            default: 
	                return base.GetOcaPropertyID(name);
	        }
	    }
	
	    public new static readonly ushort[] ClassID = { 1, 2, 5 };
	    public new static readonly ushort ClassVersion = 2;
	    
	    // Returns the names of all properties, such as OcaPropertyNames but including those from base classes
	    public override List<string> GetAllOcaPropertyNames() {
	           return OcaPropertyNames();
	    }
	
	    /// <summary>
	    /// Returns whether the provided property exists on the remote object.
	    /// </summary>
	    /// <returns>true if the object supports the property, false otherwise.</returns>
	    /// <exceptions cref="CommandError">any exception besides NotImplemnted</exceptions>
	    public override async System.Threading.Tasks.Task<bool> PropertyExists(OcaPropertyID id) {
	        if (id.DefLevel > 3) return false;
	        if (id.DefLevel < 3) return await base.PropertyExists(id);
	        Parameters parameters;
	        Response response;
	
	        parameters = new Parameters();
	            
	        if (id.PropertyIndex == 2) /* OcaLibraryBase.Access */ {
	            response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), parameters);
	        } else 
	        if (id.PropertyIndex == 3) /* OcaLibraryBase.Volumes */ {
	            response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), parameters);
	        } else {
	            return false;
	        }
	
	        if (response.status == OcaStatus.OK) {
	            return true;
	        }
	
	        if (response.status == OcaStatus.NotImplemented) {
	            return false;
	        }
	
	        throw new CommandError(response.status);
	
	    }
	} // class OcaLibraryBase
} // namespace

/*
 * Sends firmware-manager commands to a remote object and decodes the replies. Every command goes
 * through device.SendCommandRrq with this object's number and a level-3 method ID. Arguments are
 * encoded into a byte buffer whose size is summed in advance, then wrapped in Parameters together
 * with their count. Each Try method returns the device status, or for the getter either that
 * status or the decoded value, and its unprefixed companion throws CommandError on any status
 * other than OK. The update steps are separate requests and no update state is kept here, so the
 * caller and the device decide their sequence.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalvaLix.AES70;

namespace ZalvaLix.AES70.Controller
{
    public class OcaFirmwareManagerBase : OcaManagerBase
    {
        /// <summary>
        /// ClassID has three entries, so DefLevel 3 is this class's own level in the property
        /// lookups below. Lower levels are answered by OcaManagerBase.
        /// </summary>
        public static readonly ushort[] ClassID = { 1, 3, 3 };
        public static readonly ushort ClassVersion = 2;

        public OcaFirmwareManagerBase(Device device, UInt32 ObjectNumber)
            : base(device, ObjectNumber)
        {
        }
        
        /// <summary>
        /// Returns the OcaStatus when the reply is not OK, and otherwise the OcaVersion array
        /// decoded from offset 0 of the reply data. Callers must check which type came back.
        /// </summary>
        public async Task<object> TryGetComponentVersions()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), new Parameters());

            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            OcaVersion[] componentVersions;
            OCP1.DecodeArray(response.parameters.data, 0, out componentVersions, OcaVersion.OCP1Decode);

            return componentVersions;
        }

        public async Task<OcaVersion[]> GetComponentVersions()
        {
            var result = await TryGetComponentVersions();
            // TryGetComponentVersions returns a status only when that status is not OK, so this
            // branch always throws. Any other result is the decoded array and is safe to cast.
            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (OcaVersion[])result;
        }
                
        public async Task<OcaStatus> TryStartUpdateProcess()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), new Parameters());

            return response.status;
        }

        public async Task StartUpdateProcess()
        {
            OcaStatus _result = await TryStartUpdateProcess();
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
        
        public async Task<OcaStatus> TryBeginActiveImageUpdate(OcaComponent component)
        {
            Parameters _parameters = new Parameters();
            // An OcaComponent is written as 2 bytes, so one component fills the buffer and
            // Parameters is given a count of 1.
            var _buf = new byte[0
                                + 2];

            UInt32 _index = 0;
            _index = EncodersOcaComponent.OCP1Encode(_buf, _index, component);
            _parameters = new Parameters(1, _buf);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), _parameters);

            return response.status;
        }

        public async Task BeginActiveImageUpdate(OcaComponent component)
        {
            OcaStatus _result = await TryBeginActiveImageUpdate(component);
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
        
        public async Task<OcaStatus> TryAddImageData(UInt32 id, byte[] imageData)
        {
            Parameters _parameters = new Parameters();
            // The buffer holds 4 bytes for id plus the size EncodedLengthBlob reports for
            // imageData. The two encoders below fill it only if they run in this order.
            var _buf = new byte[0
                                + 4
                                + (int)OCP1.EncodedLengthBlob(imageData)];

            UInt32 _index = 0;
            // Each encoder returns the offset just past what it wrote, and that offset is passed
            // to the next encoder. Swapping the calls would change the byte order the device
            // reads.
            _index = OCP1.EncodeUInt32(_buf, _index, id);
            _index = OCP1.EncodeBlob(_buf, _index, imageData);
            _parameters = new Parameters(2, _buf);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), _parameters);

            return response.status;
        }

        public async Task AddImageData(UInt32 id, byte[] imageData)
        {
            OcaStatus _result = await TryAddImageData(id, imageData);
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
        
        public async Task<OcaStatus> TryVerifyImage(byte[] verifyData)
        {
            Parameters _parameters = new Parameters();
            var _buf = new byte[0
                                + (int)OCP1.EncodedLengthBlob(verifyData)];

            UInt32 _index = 0;
            _index = OCP1.EncodeBlob(_buf, _index, verifyData);
            _parameters = new Parameters(1, _buf);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), _parameters);

            return response.status;
        }

        public async Task VerifyImage(byte[] verifyData)
        {
            OcaStatus _result = await TryVerifyImage(verifyData);
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
                
        public async Task<OcaStatus> TryEndActiveImageUpdate()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), new Parameters());

            return response.status;
        }

        public async Task EndActiveImageUpdate()
        {
            OcaStatus _result = await TryEndActiveImageUpdate();
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
        
        public async Task<OcaStatus> TryBeginPassiveComponentUpdate(OcaComponent component, byte[] serverAddress, string updateFileName)
        {
            Parameters _parameters = new Parameters();
            // Adds 2 bytes for the component to the encoded sizes of the address blob and the file
            // name string. This matches the three encoders below, so Parameters carries a count of
            // 3.
            var _buf = new byte[0
                                + 2
                                + (int)OCP1.EncodedLengthBlob(serverAddress)
                                + (int)OCP1.EncodedLengthString(updateFileName)];

            UInt32 _index = 0;
            _index = EncodersOcaComponent.OCP1Encode(_buf, _index, component);
            _index = OCP1.EncodeBlob(_buf, _index, serverAddress);
            _index = OCP1.EncodeString(_buf, _index, updateFileName);
            _parameters = new Parameters(3, _buf);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), _parameters);

            return response.status;
        }

        public async Task BeginPassiveComponentUpdate(OcaComponent component, byte[] serverAddress, string updateFileName)
        {
            OcaStatus _result = await TryBeginPassiveComponentUpdate(component, serverAddress, updateFileName);
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
                
        public async Task<OcaStatus> TryEndUpdateProcess()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), new Parameters());

            return response.status;
        }

        public async Task EndUpdateProcess()
        {
            OcaStatus _result = await TryEndUpdateProcess();
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
        
        // Returns a list of names of all regular properties in this class
        public new static List<string> OcaPropertyNames()
        {
            // Inherited names come first and ComponentVersions is appended last.
            var result = OcaManagerBase.OcaPropertyNames();
            result.Add("ComponentVersions");
            return (result);
        }
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // A DefLevel above 3 belongs to no class in this chain, and a lower level is resolved
            // by OcaManagerBase. At level 3, only property index 1 has a name.
            if (id.DefLevel > OcaFirmwareManagerBase.ClassID.Length)
                return null;
            else if (id.DefLevel < OcaFirmwareManagerBase.ClassID.Length)
                return base.GetOcaPropertyName(id);
            else if (id.PropertyIndex == 1)
                return ("ComponentVersions");
            else
                return null;
        }
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            if (name == "ComponentVersions")
                return new OcaPropertyID(3, 1);
            else return base.GetOcaPropertyID(name);
        }
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaFirmwareManagerBase.OcaPropertyNames();
        }

        /// <summary>
        /// Probes the device instead of answering from the name table. For index 1 it sends
        /// GetComponentVersions (3, 1) and reports true on OK and false on NotImplemented; any
        /// other status throws CommandError. Every other level-3 index returns false without
        /// sending a request.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            if (id.DefLevel > OcaFirmwareManagerBase.ClassID.Length)
                return false;
            else if (id.DefLevel < OcaFirmwareManagerBase.ClassID.Length)
                return await base.PropertyExists(id);

            Response response;
            Parameters parameters = new Parameters();
            
            if (id.PropertyIndex == 1)
                response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), parameters);
            else return false;
            
            if (response.status == OcaStatus.OK)
                return true;
            else if (response.status == OcaStatus.NotImplemented)
                return false;
            else
                throw new CommandError(response.status);
        }
    }
}

/*
 * Client-side access to a remote task-manager object, covering enabling, control of all tasks, a
 * group or a single task, status queries, and adding, reading, replacing and deleting tasks. The
 * command methods write their arguments into a buffer sized in advance and send method IDs (3, 1)
 * to (3, 12). Commands with no result return only the status, while getters decode the reply from
 * offset 0. The TaskStateChanged event subscribes to the device event (3, 1) when the first local
 * handler is added and unsubscribes after the last is removed. It decodes each notification into a
 * tuple. Property expansion adds State and Tasks at level 3.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ZalvaLix.AES70.Controller
{
    public class OcaTaskManagerBase : OcaManagerBase
    {
        static public readonly ushort[] ClassID = new ushort[] { 1, 3, 11 };
        static public readonly ushort ClassVersion = 1;

        public OcaTaskManagerBase(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber)
        {
        }

    #region Method Wrappers
        /// <summary>
        /// The buffer sizes in this region are the sum of the fixed encoded sizes of the parameters
        /// plus any variable lengths. Here that is 1 byte for the boolean. The encoders must write
        /// exactly that much, in that order.
        /// </summary>
        public async Task<OcaStatus> TryEnable(bool Enable)
        {
            byte[] TemporaryParameterBuffer = new byte[0 + 1];
            UInt32 Index = 0;
            {
                Index = OCP1.EncodeBoolean(TemporaryParameterBuffer, Index, Enable);
            }
            var Parameters = new Parameters(1, TemporaryParameterBuffer);
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), Parameters);
            // This command returns no data, so only the status is passed back and nothing is
            // decoded.
            return Result.status;
        }

        /// <summary>
        /// Any status other than OK becomes a CommandError, so a normal completion means the device
        /// accepted the command.
        /// </summary>
        public async Task Enable(bool Enable)
        {
            var status = await TryEnable(Enable);
            if(status != OcaStatus.OK)
                throw new CommandError(status);
            return;
        }

        public async Task<OcaStatus> TryControlAllTasks(OcaTaskCommand Command, byte[] ApplicationTaskParameter)
        {
            // The size is 1 byte for the command plus whatever EncodedLengthBlob reports for
            // ApplicationTaskParameter. The command is written first and the blob directly after
            // it, at the Index the command encoder returned.
            byte[] TemporaryParameterBuffer = new byte[0 + 1 + OCP1.EncodedLengthBlob(ApplicationTaskParameter)];
            UInt32 Index = 0;
            {
                Index = EncodersOcaTaskCommand.OCP1Encode(TemporaryParameterBuffer, Index, Command);
                Index = OCP1.EncodeBlob(TemporaryParameterBuffer, Index, ApplicationTaskParameter);
            }
            // This declares two parameters, matching the two values encoded into the buffer.
            var Parameters = new Parameters(2, TemporaryParameterBuffer);
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), Parameters);
            return Result.status;
        }

        public async Task ControlAllTasks(OcaTaskCommand Command, byte[] ApplicationTaskParameter)
        {
            var status = await TryControlAllTasks(Command, ApplicationTaskParameter);
            if(status != OcaStatus.OK)
                throw new CommandError(status);
            return;
        }

        public async Task<OcaStatus> TryControlTaskGroup(UInt16 GroupID, OcaTaskCommand Command, byte[] ApplicationTaskParameter)
        {
            // The size is 2 bytes for GroupID, 1 for the command, then the blob. For example, with
            // a blob whose encoded length is 6, the buffer is 2 + 1 + 6 = 9 bytes.
            byte[] TemporaryParameterBuffer = new byte[0 + 2 + 1 + OCP1.EncodedLengthBlob(ApplicationTaskParameter)];
            UInt32 Index = 0;
            {
                Index = OCP1.EncodeUInt16(TemporaryParameterBuffer, Index, GroupID);
                Index = EncodersOcaTaskCommand.OCP1Encode(TemporaryParameterBuffer, Index, Command);
                Index = OCP1.EncodeBlob(TemporaryParameterBuffer, Index, ApplicationTaskParameter);
            }
            var Parameters = new Parameters(3, TemporaryParameterBuffer);
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), Parameters);
            return Result.status;
        }

        public async Task ControlTaskGroup(UInt16 GroupID, OcaTaskCommand Command, byte[] ApplicationTaskParameter)
        {
            var status = await TryControlTaskGroup(GroupID, Command, ApplicationTaskParameter);
            if(status != OcaStatus.OK)
                throw new CommandError(status);
            return;
        }

        public async Task<OcaStatus> TryControlTask(UInt32 TaskID, OcaTaskCommand Command, byte[] ApplicationTaskParameter)
        {
            // The layout is the same as for the group variant, except that TaskID is a UInt32 and
            // takes 4 bytes, so the command starts at offset 4.
            byte[] TemporaryParameterBuffer = new byte[0 + 4 + 1 + OCP1.EncodedLengthBlob(ApplicationTaskParameter)];
            UInt32 Index = 0;
            {
                Index = OCP1.EncodeUInt32(TemporaryParameterBuffer, Index, TaskID);
                Index = EncodersOcaTaskCommand.OCP1Encode(TemporaryParameterBuffer, Index, Command);
                Index = OCP1.EncodeBlob(TemporaryParameterBuffer, Index, ApplicationTaskParameter);
            }
            var Parameters = new Parameters(3, TemporaryParameterBuffer);
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), Parameters);
            return Result.status;
        }

        public async Task ControlTask(UInt32 TaskID, OcaTaskCommand Command, byte[] ApplicationTaskParameter)
        {
            var status = await TryControlTask(TaskID, Command, ApplicationTaskParameter);
            if(status != OcaStatus.OK)
                throw new CommandError(status);
            return;
        }

        public async Task<Object> TryGetState()
        {
            // Method (3, 5) takes no arguments. On success the reply is decoded into an
            // OcaTaskManagerState by its encoder class.
            var Parameters = new Parameters();
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), Parameters);
            if(Result.status != OcaStatus.OK)
                return Result.status;
            OcaTaskManagerState _Result;
            EncodersOcaTaskManagerState.OCP1Decode(Result.parameters.data, 0, out _Result);
            return _Result;
        }

        /// <summary>
        /// When the Try call returns a status, it is necessarily a non-OK one, and it is thrown.
        /// Otherwise the object is the decoded state.
        /// </summary>
        public async Task<OcaTaskManagerState> GetState()
        {
            var status = await TryGetState();
            if(status is OcaStatus && (OcaStatus)status != OcaStatus.OK)
                throw new CommandError((OcaStatus)status);
            return (OcaTaskManagerState)status;
        }

        public async Task<Object> TryGetTaskStatuses()
        {
            var Parameters = new Parameters();
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), Parameters);
            if(Result.status != OcaStatus.OK)
                return Result.status;
            // The reply is decoded as a single OcaTaskStatus value starting at offset 0.
            OcaTaskStatus _Result;
            OcaTaskStatus.OCP1Decode(Result.parameters.data, 0, out _Result);
            return _Result;
        }

        public async Task<OcaTaskStatus> GetTaskStatuses()
        {
            var status = await TryGetTaskStatuses();
            if(status is OcaStatus && (OcaStatus)status != OcaStatus.OK)
                throw new CommandError((OcaStatus)status);
            return (OcaTaskStatus)status;
        }

        public async Task<Object> TryGetTaskStatus(UInt32 TaskID)
        {
            // The buffer holds only the 4-byte TaskID. The device's reply is decoded as the
            // OcaTaskStatus for that task.
            byte[] TemporaryParameterBuffer = new byte[0 + 4];
            UInt32 Index = 0;
            {
                Index = OCP1.EncodeUInt32(TemporaryParameterBuffer, Index, TaskID);
            }
            var Parameters = new Parameters(1, TemporaryParameterBuffer);
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), Parameters);
            if(Result.status != OcaStatus.OK)
                return Result.status;
            OcaTaskStatus _Result;
            OcaTaskStatus.OCP1Decode(Result.parameters.data, 0, out _Result);
            return _Result;
        }

        public async Task<OcaTaskStatus> GetTaskStatus(UInt32 TaskID)
        {
            var status = await TryGetTaskStatus(TaskID);
            if(status is OcaStatus && (OcaStatus)status != OcaStatus.OK)
                throw new CommandError((OcaStatus)status);
            return (OcaTaskStatus)status;
        }

        public async Task<Object> TryAddTask(OcaTask Task)
        {
            // The buffer size comes from the task's own OCP1EncodedLength, and the task encodes
            // itself into it. The device's reply is decoded as an OcaTask and returned instead of
            // the argument.
            byte[] TemporaryParameterBuffer = new byte[0 + Task.OCP1EncodedLength()];
            UInt32 Index = 0;
            {
                Index = Task.OCP1Encode(TemporaryParameterBuffer, Index);
            }
            var Parameters = new Parameters(1, TemporaryParameterBuffer);
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 8), Parameters);
            if(Result.status != OcaStatus.OK)
                return Result.status;
            OcaTask _Result;
            OcaTask.OCP1Decode(Result.parameters.data, 0, out _Result);
            return _Result;
        }

        public async Task<OcaTask> AddTask(OcaTask Task)
        {
            var status = await TryAddTask(Task);
            if(status is OcaStatus && (OcaStatus)status != OcaStatus.OK)
                throw new CommandError((OcaStatus)status);
            return (OcaTask)status;
        }

        public async Task<Object> TryGetTasks()
        {
            var Parameters = new Parameters();
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), Parameters);
            if(Result.status != OcaStatus.OK)
                return Result.status;
            Dictionary<UInt32, OcaTask> _Result;
            // The reply is a map from UInt32 task IDs to OcaTask values, decoded entry by entry
            // with OcaTask.OCP1Decode.
            OCP1.DecodeMap<UInt32, OcaTask>(Result.parameters.data, 0, out _Result, OCP1.DecodeUInt32, OcaTask.OCP1Decode);
            return _Result;
        }

        public async Task<Dictionary<UInt32, OcaTask>> GetTasks()
        {
            var status = await TryGetTasks();
            if(status is OcaStatus && (OcaStatus)status != OcaStatus.OK)
                throw new CommandError((OcaStatus)status);
            return (Dictionary<UInt32, OcaTask>)status;
        }

        public async Task<Object> TryGetTask(UInt32 ID)
        {
            // The 4-byte ID selects which task method (3, 10) returns. The reply is decoded from
            // offset 0 into one OcaTask.
            byte[] TemporaryParameterBuffer = new byte[0 + 4];
            UInt32 Index = 0;
            {
                Index = OCP1.EncodeUInt32(TemporaryParameterBuffer, Index, ID);
            }
            var Parameters = new Parameters(1, TemporaryParameterBuffer);
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 10), Parameters);
            if(Result.status != OcaStatus.OK)
                return Result.status;
            OcaTask _Result;
            OcaTask.OCP1Decode(Result.parameters.data, 0, out _Result);
            return _Result;
        }

        public async Task<OcaTask> GetTask(UInt32 ID)
        {
            var status = await TryGetTask(ID);
            if(status is OcaStatus && (OcaStatus)status != OcaStatus.OK)
                throw new CommandError((OcaStatus)status);
            return (OcaTask)status;
        }

        public async Task<OcaStatus> TrySetTask(UInt32 ID, OcaTask Task)
        {
            // The 4-byte ID comes first and the task's encoding follows at offset 4. This order
            // must match the count of 2 declared below.
            byte[] TemporaryParameterBuffer = new byte[0 + 4 + Task.OCP1EncodedLength()];
            UInt32 Index = 0;
            {
                Index = OCP1.EncodeUInt32(TemporaryParameterBuffer, Index, ID);
                Index = Task.OCP1Encode(TemporaryParameterBuffer, Index);
            }
            var Parameters = new Parameters(2, TemporaryParameterBuffer);
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 11), Parameters);
            return Result.status;
        }

        public async Task SetTask(UInt32 ID, OcaTask Task)
        {
            var status = await TrySetTask(ID, Task);
            if(status != OcaStatus.OK)
                throw new CommandError(status);
            return;
        }

        public async Task<OcaStatus> TryDeleteTask(UInt32 ID)
        {
            // Only the ID is sent. The device's status is the whole result.
            byte[] TemporaryParameterBuffer = new byte[0 + 4];
            UInt32 Index = 0;
            {
                Index = OCP1.EncodeUInt32(TemporaryParameterBuffer, Index, ID);
            }
            var Parameters = new Parameters(1, TemporaryParameterBuffer);
            var Result = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 12), Parameters);
            return Result.status;
        }

        public async Task DeleteTask(UInt32 ID)
        {
            var status = await TryDeleteTask(ID);
            if(status != OcaStatus.OK)
                throw new CommandError(status);
            return;
        }

    #endregion
    #region Event Handlers
        /// <summary>
        /// This private backing delegate is null whenever no local listener is attached. The public
        /// accessors use that null state to decide when to subscribe or unsubscribe on the device.
        /// </summary>
        private event EventHandler<Tuple<UInt32, OcaLibVolIdentifier, OcaTaskStatus>> _TaskStateChanged;
        /// <summary>
        /// The delegate is copied to a local first, so a handler removed between the null check and
        /// the call cannot leave a null reference. With no listeners, decoding is skipped entirely.
        /// </summary>
        private void _TaskStateChangedHandler(Object sender, Parameters p)
        {
            var handler = _TaskStateChanged;
            if(handler == null) return;
            var Index = (UInt32)0;
            UInt32 taskID;
            // Each decoder returns the offset after its value. The three fields must be read in
            // this order — task ID, library volume identifier, task status — to line up with the
            // payload.
            Index = OCP1.DecodeUInt32(p.data, Index, out taskID);
            OcaLibVolIdentifier libVolIdentifier;
            Index = OcaLibVolIdentifier.OCP1Decode(p.data, Index, out libVolIdentifier);
            OcaTaskStatus taskStatus;
            Index = OcaTaskStatus.OCP1Decode(p.data, Index, out taskStatus);
            handler(this, (new Tuple<UInt32, OcaLibVolIdentifier, OcaTaskStatus>(taskID, libVolIdentifier, taskStatus)));
            return;
        }

        /// <summary>
        /// These custom accessors keep the device subscription tied to whether any local handler
        /// exists.
        /// </summary>
        public event EventHandler<Tuple<UInt32, OcaLibVolIdentifier, OcaTaskStatus>> TaskStateChanged
        {
            add
            {
                // The lock makes the null check and the change to the delegate one step. Without
                // it, two concurrent adds could both see null and subscribe twice.
                lock (EventLock)
                {
                    if (_TaskStateChanged == null)
                        HandleAsyncError(device.Subscribe(new OcaEvent(ObjectNumber, new OcaEventID( 3, 1)), _TaskStateChangedHandler));
                    _TaskStateChanged += value;
                }
            }

            remove
            {
                lock (EventLock)
                {
                    // The handler is removed first. The device subscription is dropped only once
                    // no handler remains.
                    _TaskStateChanged -= value;
                    if (_TaskStateChanged == null)
                        HandleAsyncError(device.Unsubscribe(new OcaEvent(ObjectNumber, new OcaEventID( 3, 1)), _TaskStateChangedHandler));
                }
            }
        }
    #endregion

    #region Property Expansion
        /// <summary>
        /// The base names come first, then State and Tasks in the order of their property indices 1
        /// and 2.
        /// </summary>
        new public static List<string> OcaPropertyNames()
        {
            var names = OcaManagerBase.OcaPropertyNames();
            names.Add("State");
            names.Add("Tasks");
            return names;
        }

        /// <summary>
        /// At level 3, index 1 maps to "State" and index 2 to "Tasks". Any other level-3 index, or
        /// any level above 3, gives null.
        /// </summary>
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            if(id.DefLevel > 3) return null;
            if(id.DefLevel < 3) return base.GetOcaPropertyName(id);
            if(id.PropertyIndex == 1) return "State";
            if(id.PropertyIndex == 2) return "Tasks";
            return null;
        }

        /// <summary>
        /// This is the inverse of GetOcaPropertyName for this level. Other names are resolved by
        /// the base classes.
        /// </summary>
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            switch(name)
            {
            case "State":
                return new OcaPropertyID(3, 1);
            case "Tasks":
                return new OcaPropertyID(3, 2);
            default:
                return base.GetOcaPropertyID(name);
            }
        }

        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaPropertyNames();
        }

        /// <summary>
        /// Each property is probed through its getter method, whose index differs from the property
        /// index. State uses GetState (3, 5) and Tasks uses GetTasks (3, 9). OK means present,
        /// NotImplemented means absent, and anything else throws.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            if(id.DefLevel > 3) return false;
            if(id.DefLevel < 3) return await base.PropertyExists(id);
            Response r;
            Parameters p = new Parameters();
            if(id.PropertyIndex == 1)
                r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), p);
            else if(id.PropertyIndex == 2)
                r = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 9), p);
            else
                return false;
            if(r.status == OcaStatus.OK)
                return true;
            if(r.status == OcaStatus.NotImplemented)
                return false;
            throw new CommandError(r.status);
        }
    #endregion
    }

    /// <summary>
    /// The concrete task manager adds only the IRemoteObject members that create and fill an
    /// OcaTaskManagerProperties.
    /// </summary>
    public class OcaTaskManager : OcaTaskManagerBase, IRemoteObject
    {
        public OcaTaskManagerProperties CreateProperties()
        {
            return new OcaTaskManagerProperties(this);
        }

        public OcaTaskManager(Device device, UInt32 ObjectNumber) : base(device, ObjectNumber)
        {
        }

    #region Interface implementation
        /// <summary>
        /// This explicit implementation lets the interface return the base ObjectPropertiesBase
        /// type while the public method keeps the specific one.
        /// </summary>
        ObjectPropertiesBase IRemoteObject.CreateProperties()
        {
            return CreateProperties();
        }

        /// <summary>
        /// A new snapshot is built on each call. All its synchronisation tasks are awaited
        /// together, with the optional blacklist passed through, before it is returned.
        /// </summary>
        public async Task<OcaTaskManagerProperties> FetchProperties(HashSet<string> blacklist = null)
        {
            var props = CreateProperties();
            await Task.WhenAll(props.SynchronizeAllProperties(blacklist));
            return props;
        }

        async Task<ObjectPropertiesBase> IRemoteObject.FetchProperties(HashSet<string> blacklist)
        {
            return await FetchProperties(blacklist);
        }
    #endregion
    }
}

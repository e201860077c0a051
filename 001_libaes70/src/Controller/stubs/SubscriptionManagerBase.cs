/*
 * Sends subscription-manager commands to a remote object and exposes two of its events. Add
 * commands encode an event or an emitter with a property ID, a subscriber method, a context blob,
 * a one-byte delivery mode and a destination blob, in that order, into a buffer sized in advance.
 * Each command returns the device status, and the unprefixed wrapper throws CommandError when that
 * status is not OK. NotificationsDisabled and SynchronizeState subscribe to the device event when
 * their first handler is added and unsubscribe when their last handler is removed, both under
 * EventLock. The property lookups add no names of their own to the inherited list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalvaLix.AES70;

namespace ZalvaLix.AES70.Controller
{
    public class OcaSubscriptionManagerBase : OcaManagerBase
    {
        /// <summary>
        /// With three entries, level 3 is this class's own level in the property lookups.
        /// </summary>
        public static readonly ushort[] ClassID = { 1, 3, 4 };
        public static readonly ushort ClassVersion = 2;

        public OcaSubscriptionManagerBase(Device device, UInt32 ObjectNumber)
            : base(device, ObjectNumber)
        {
        }
        
        /// <summary>
        /// Removing uses method 3.2 while adding uses 3.1. Method IDs follow the device's
        /// numbering, not the order of the methods in this file.
        /// </summary>
        public async Task<OcaStatus> TryRemoveSubscription(OcaEvent Event, OcaMethod Subscriber)
        {
            Parameters _parameters = new Parameters();
            // OcaEvent and OcaMethod have fixed encoded sizes. Each value writes itself through
            // its own OCP1Encode and returns the next offset.
            var _buf = new byte[0
                                + (int)OcaEvent.Size
                                + (int)OcaMethod.Size];

            UInt32 _index = 0;
            _index = Event.OCP1Encode(_buf, _index);
            _index = Subscriber.OCP1Encode(_buf, _index);
            _parameters = new Parameters(2, _buf);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 2), _parameters);

            return response.status;
        }

        public async Task RemoveSubscription(OcaEvent Event, OcaMethod Subscriber)
        {
            OcaStatus _result = await TryRemoveSubscription(Event, Subscriber);
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
        
        public async Task<OcaStatus> TryAddSubscription(OcaEvent Event, OcaMethod Subscriber, byte[] SubscriberContext, OcaNotificationDeliveryMode NotificationDeliveryMode, byte[] DestinationInformation)
        {
            Parameters _parameters = new Parameters();
            // Five values are written in this order: event, subscriber, context blob, the 1-byte
            // delivery mode and the destination blob. Both blob sizes come from EncodedLengthBlob,
            // and the Parameters count of 5 matches the values written.
            var _buf = new byte[0
                                + (int)OcaEvent.Size
                                + (int)OcaMethod.Size
                                + (int)OCP1.EncodedLengthBlob(SubscriberContext)
                                + 1
                                + (int)OCP1.EncodedLengthBlob(DestinationInformation)];

            UInt32 _index = 0;
            _index = Event.OCP1Encode(_buf, _index);
            _index = Subscriber.OCP1Encode(_buf, _index);
            _index = OCP1.EncodeBlob(_buf, _index, SubscriberContext);
            _index = EncodersOcaNotificationDeliveryMode.OCP1Encode(_buf, _index, NotificationDeliveryMode);
            _index = OCP1.EncodeBlob(_buf, _index, DestinationInformation);
            _parameters = new Parameters(5, _buf);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 1), _parameters);

            return response.status;
        }

        public async Task AddSubscription(OcaEvent Event, OcaMethod Subscriber, byte[] SubscriberContext, OcaNotificationDeliveryMode NotificationDeliveryMode, byte[] DestinationInformation)
        {
            OcaStatus _result = await TryAddSubscription(Event, Subscriber, SubscriberContext, NotificationDeliveryMode, DestinationInformation);
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
                
        public async Task<OcaStatus> TryDisableNotifications()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 3), new Parameters());

            return response.status;
        }

        public async Task DisableNotifications()
        {
            OcaStatus _result = await TryDisableNotifications();
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
                
        public async Task<OcaStatus> TryReEnableNotifications()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 4), new Parameters());

            return response.status;
        }

        public async Task ReEnableNotifications()
        {
            OcaStatus _result = await TryReEnableNotifications();
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
        
        public async Task<OcaStatus> TryAddPropertyChangeSubscription(UInt32 Emitter, OcaPropertyID Property, OcaMethod Subscriber, byte[] SubscriberContext, OcaNotificationDeliveryMode NotificationDeliveryMode, byte[] DestinationInformation)
        {
            Parameters _parameters = new Parameters();
            // Follows the same layout as AddSubscription, except that a 4-byte Emitter and a
            // property ID replace the event, which makes six values and method 3.5.
            var _buf = new byte[0
                                + 4
                                + (int)OcaPropertyID.Size
                                + (int)OcaMethod.Size
                                + (int)OCP1.EncodedLengthBlob(SubscriberContext)
                                + 1
                                + (int)OCP1.EncodedLengthBlob(DestinationInformation)];

            UInt32 _index = 0;
            _index = OCP1.EncodeUInt32(_buf, _index, Emitter);
            _index = Property.OCP1Encode(_buf, _index);
            _index = Subscriber.OCP1Encode(_buf, _index);
            _index = OCP1.EncodeBlob(_buf, _index, SubscriberContext);
            _index = EncodersOcaNotificationDeliveryMode.OCP1Encode(_buf, _index, NotificationDeliveryMode);
            _index = OCP1.EncodeBlob(_buf, _index, DestinationInformation);
            _parameters = new Parameters(6, _buf);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 5), _parameters);

            return response.status;
        }

        public async Task AddPropertyChangeSubscription(UInt32 Emitter, OcaPropertyID Property, OcaMethod Subscriber, byte[] SubscriberContext, OcaNotificationDeliveryMode NotificationDeliveryMode, byte[] DestinationInformation)
        {
            OcaStatus _result = await TryAddPropertyChangeSubscription(Emitter, Property, Subscriber, SubscriberContext, NotificationDeliveryMode, DestinationInformation);
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
        
        public async Task<OcaStatus> TryRemovePropertyChangeSubscription(UInt32 Emitter, OcaPropertyID Property, OcaMethod Subscriber)
        {
            Parameters _parameters = new Parameters();
            // The buffer is the 4-byte Emitter plus the fixed sizes of OcaPropertyID and
            // OcaMethod. It carries three values, with no context, mode or destination.
            var _buf = new byte[0
                                + 4
                                + (int)OcaPropertyID.Size
                                + (int)OcaMethod.Size];

            UInt32 _index = 0;
            _index = OCP1.EncodeUInt32(_buf, _index, Emitter);
            _index = Property.OCP1Encode(_buf, _index);
            _index = Subscriber.OCP1Encode(_buf, _index);
            _parameters = new Parameters(3, _buf);

            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 6), _parameters);

            return response.status;
        }

        public async Task RemovePropertyChangeSubscription(UInt32 Emitter, OcaPropertyID Property, OcaMethod Subscriber)
        {
            OcaStatus _result = await TryRemovePropertyChangeSubscription(Emitter, Property, Subscriber);
            if (_result != OcaStatus.OK)
            {
                throw new CommandError(_result);
            }
        }
        
        /// <summary>
        /// On OK, the reply data is decoded as a single UInt16 from offset 0.
        /// </summary>
        public async Task<object> TryGetMaximumSubscriberContextLength()
        {
            var response = await device.SendCommandRrq(ObjectNumber, new OcaMethodID(3, 7), new Parameters());

            if (response.status != OcaStatus.OK)
            {
                return response.status;
            }

            UInt16 maximumSubscriberContextLength;
            OCP1.DecodeUInt16(response.parameters.data, 0, out maximumSubscriberContextLength);

            return maximumSubscriberContextLength;
        }

        public async Task<UInt16> GetMaximumSubscriberContextLength()
        {
            // A returned status is never OK, so it always throws here; otherwise the boxed UInt16
            // is unboxed.
            var result = await TryGetMaximumSubscriberContextLength();
            if (result is OcaStatus)
            {
                OcaStatus status = (OcaStatus)result;
                if (status != OcaStatus.OK)
                {
                    throw new CommandError(status);
                }
            }
            return (UInt16)result;
        }
                
        /// <summary>
        /// This backing delegate is null exactly when no local handler is attached. The accessors
        /// below use that null check to decide when to contact the device for event 3.1.
        /// </summary>
        private event EventHandler _NotificationsDisabled;
        /// <summary>
        /// This handler is registered with the device. It ignores the notification parameters and
        /// raises the public event with this proxy as sender and null event arguments.
        /// </summary>
        private void _NotificationsDisabledHandler(object sender, Parameters p)
        {
            if (_NotificationsDisabled != null)
            {
                _NotificationsDisabled(this, null);
            }
        }
        public event EventHandler NotificationsDisabled
        {
            // Only the first handler triggers a device subscription, so any number of local
            // handlers share one. Subscribe returns a task that is passed to HandleAsyncError
            // rather than awaited, because an event accessor cannot await. The handler is attached
            // without waiting for that task.
            add {
                lock (EventLock)
                {
                    if (_NotificationsDisabled == null)
                    {
                        HandleAsyncError(device.Subscribe(new OcaEvent(ObjectNumber, new OcaEventID(3, 1)), _NotificationsDisabledHandler));
                    }
                    _NotificationsDisabled += value;
                }
            }
            // Removes the handler first, then unsubscribes from the device only if no handlers
            // remain.
            remove {
                lock (EventLock)
                {
                    _NotificationsDisabled -= value;
                    if (_NotificationsDisabled == null)
                    {
                        HandleAsyncError(device.Unsubscribe(new OcaEvent(ObjectNumber, new OcaEventID(3, 1)), _NotificationsDisabledHandler));
                    }
                }
            }
        }
        private event EventHandler<Tuple<UInt32[]>> _SynchronizeState;
        /// <summary>
        /// Decodes the notification data from offset 0 as a UInt32 array and hands it to the
        /// handlers inside a one-element Tuple. Decoding is skipped when nothing is attached.
        /// </summary>
        private void _SynchronizeStateHandler(object sender, Parameters p)
        {
            if (_SynchronizeState != null)
            {
                UInt32 _index = 0;
                UInt32[] state;
                _index = OCP1.DecodeArray(p.data, _index, out state, OCP1.DecodeUInt32);

                _SynchronizeState(this, new Tuple<UInt32[]>(state));
            }
        }
        public event EventHandler<Tuple<UInt32[]>> SynchronizeState
        {
            // Uses the same first-add and last-remove pattern as NotificationsDisabled, applied to
            // event 3.2 and its decoding handler.
            add {
                lock (EventLock)
                {
                    if (_SynchronizeState == null)
                    {
                        HandleAsyncError(device.Subscribe(new OcaEvent(ObjectNumber, new OcaEventID(3, 2)), _SynchronizeStateHandler));
                    }
                    _SynchronizeState += value;
                }
            }
            remove {
                lock (EventLock)
                {
                    _SynchronizeState -= value;
                    if (_SynchronizeState == null)
                    {
                        HandleAsyncError(device.Unsubscribe(new OcaEvent(ObjectNumber, new OcaEventID(3, 2)), _SynchronizeStateHandler));
                    }
                }
            }
        }
        // Returns a list of names of all regular properties in this class
        public new static List<string> OcaPropertyNames()
        {
            // Adds nothing, so the list holds only the names inherited from OcaManagerBase.
            return OcaManagerBase.OcaPropertyNames();
        }
        public override string GetOcaPropertyName(OcaPropertyID id)
        {
            // Above level 3 the result is null and below it the base class answers; at level 3,
            // only index 1 has a name.
            if (id.DefLevel > OcaSubscriptionManagerBase.ClassID.Length)
                return null;
            else if (id.DefLevel < OcaSubscriptionManagerBase.ClassID.Length)
                return base.GetOcaPropertyName(id);
            else if (id.PropertyIndex == 1)
                return ("State");
            else
                return null;
        }
        public override OcaPropertyID? GetOcaPropertyID(string name)
        {
            // A name other than State falls through to OcaManagerBase.
            if (name == "State")
                return new OcaPropertyID(3, 1);
            else return base.GetOcaPropertyID(name);
        }
        public override List<string> GetAllOcaPropertyNames()
        {
            return OcaSubscriptionManagerBase.OcaPropertyNames();
        }

        /// <summary>
        /// At its own level it answers false for every index without contacting the device. Lower
        /// levels are checked by OcaManagerBase.
        /// </summary>
        public override async Task<bool> PropertyExists(OcaPropertyID id)
        {
            if (id.DefLevel > OcaSubscriptionManagerBase.ClassID.Length)
                return false;
            else if (id.DefLevel < OcaSubscriptionManagerBase.ClassID.Length)
                return await base.PropertyExists(id);

            return false;
        }
    }
}

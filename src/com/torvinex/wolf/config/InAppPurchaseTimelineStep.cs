/*
 * Base step of a purchase timeline, with an id and three signed long timings. Subclasses carry
 * their own fields nested under key 10 (the bundle step) or key 11 (the wait step). ReadAndCreate
 * scans the field headers to choose the concrete class, rewinds, then reads the whole object into
 * that instance. Write here emits only the shared base fields, each omitted at zero or empty.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class InAppPurchaseTimelineStep : RakshaItem, DerivedRakshaItem
    {
        public InAppPurchaseTimelineStep()
        {
        }


        public InAppPurchaseTimelineStep(RakshaRoot root) : base(root) { }

        [DefaultValue("")]
        public string id = string.Empty;

        [DefaultValue(0L)]
        public long countdownBefore = 0L;

        [DefaultValue(0L)]
        public long duration = 0L;

        [DefaultValue(0L)]
        public long cooldownAfter = 0L;


        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch(_key) {
                case 1:
                    id = _input.ReadString();
                    break;
                case 2:
                    // The timings are read with ReadLongZ and written with the paired WriteZ, so
                    // negative values are handled by the same call on both sides.
                    countdownBefore = _input.ReadLongZ();
                    break;
                case 3:
                    duration = _input.ReadLongZ();
                    break;
                case 4:
                    cooldownAfter = _input.ReadLongZ();
                    break;
                case 10:
                    // The nested payload is read into this same object, so its keys come back
                    // through ReadKey. Subclasses override ReadKey to catch keys 10 and 11 first.
                    _input.ReadObject( this );
                    break;
                case 11:
                    _input.ReadObject( this );
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public static InAppPurchaseTimelineStep ReadAndCreate(ProtoInput _input) {
            // The checkpoint lets the type scan consume field headers and then rewind, so
            // ReadObject sees the stream from its start.
            var checkpoint = _input.StartCheckPoint();
            InAppPurchaseTimelineStep proto = null;

            // For example, with fields 1, 3 and 11, keys 1 and 3 are skipped, 11 selects the wait
            // class, and the loop ends. A 0 header ends the scan with proto still null.
            while (proto == null) {
                int fieldId = _input.ReadFieldHeader();
                if (fieldId == 0)
                    break;

                switch( fieldId ) {
                    case 10:
                        proto = new InAppPurchaseTimelineStepBundle();
                        break;
                    case 11:
                        proto = new InAppPurchaseTimelineStepWait();
                        break;
                    default:
                        _input.Skip();
                        break;
                }
            }

            // When no subtype key was found, a plain InAppPurchaseTimelineStep is created and
            // read.
            if (proto == null ) {
                proto = new InAppPurchaseTimelineStep();
            }

            _input.RestoreCheckpoint(checkpoint);
            _input.ReadObject(proto);
            return proto;
        }

        public override void Write(ProtoOutput _output) {
            if (string.IsNullOrEmpty(id) == false) {
                _output.Write(1, id);
            }

            if (countdownBefore != 0) {
                _output.WriteZ(2, countdownBefore);
            }

            if (duration != 0) {
                _output.WriteZ(3, duration);
            }

            if (cooldownAfter != 0) {
                _output.WriteZ(4, cooldownAfter);
            }
        }
    }
}

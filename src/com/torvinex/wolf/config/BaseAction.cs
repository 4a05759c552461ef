/*
 * Reads a tagged binary stream into one of many action types and writes those actions back.
 * BaseAction.ReadAndCreate scans field headers from a checkpoint until one names a subtype. It
 * builds that subtype, rewinds, and reads the whole object into it. Each subtype wraps its own
 * fields in a nested body stored under its subtype key. A private _wbase flag tells ReadKey and
 * Write whether they are at the outer level, where only that key is handled, or inside the body,
 * where the small field keys live. Some subtypes keep an id string that a property resolves
 * through GameConfig on first use and then caches.
 */
using raksha;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    /// <summary>
    /// Root of the action hierarchy. ReadAndCreate maps keys 10 to 53 and key 60 each to one
    /// subclass. ReadKey below lists the same keys, so a key added to one switch must be added to
    /// the other.
    /// </summary>
    public class BaseAction : RakshaItem, DerivedRakshaItem
    {
        public BaseAction() {}
        public BaseAction(RakshaRoot root) : base(root) {}

        /// <summary>
        /// Handles outer keys that an overriding ReadKey did not claim. For any listed subtype key,
        /// the nested body is read into this same object, so each field key of that body comes back
        /// through the overriding ReadKey. Keys that are not listed are skipped, so an unrecognised
        /// field costs only a skip and the read goes on.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch(_key)
            {
                // Example: a HighlightUiAction that meets key 11 at its outer level passes it
                // here, and the building body is read into it with _wbase still false. A field key
                // 1 inside that body then drops through HighlightUiAction's outer default back to
                // this method and is skipped, so that HighlightUiAction's key is left unchanged.
                case 10:
                    _input.ReadObject(this);
                    break;
                case 11:
                    _input.ReadObject(this);
                    break;
                case 12:
                    _input.ReadObject(this);
                    break;
                case 13:
                    _input.ReadObject(this);
                    break;
                case 14:
                    _input.ReadObject(this);
                    break;
                case 15:
                    _input.ReadObject(this);
                    break;
                case 16:
                    _input.ReadObject(this);
                    break;
                case 17:
                    _input.ReadObject(this);
                    break;
                case 18:
                    _input.ReadObject(this);
                    break;
                case 19:
                    _input.ReadObject(this);
                    break;
                case 20:
                    _input.ReadObject(this);
                    break;
                case 21:
                    _input.ReadObject(this);
                    break;
                case 22:
                    _input.ReadObject(this);
                    break;
                case 23:
                    _input.ReadObject(this);
                    break;
                case 24:
                    _input.ReadObject(this);
                    break;
                case 25:
                    _input.ReadObject(this);
                    break;
                case 26:
                    _input.ReadObject(this);
                    break;
                case 27:
                    _input.ReadObject(this);
                    break;
                case 28:
                    _input.ReadObject(this);
                    break;
                case 29:
                    _input.ReadObject(this);
                    break;
                case 30:
                    _input.ReadObject(this);
                    break;
                case 31:
                    _input.ReadObject(this);
                    break;
                case 32:
                    _input.ReadObject(this);
                    break;
                case 33:
                    _input.ReadObject(this);
                    break;
                case 34:
                    _input.ReadObject(this);
                    break;
                case 35:
                    _input.ReadObject(this);
                    break;
                case 36:
                    _input.ReadObject(this);
                    break;
                case 37:
                    _input.ReadObject(this);
                    break;
                case 38:
                    _input.ReadObject(this);
                    break;
                case 39:
                    _input.ReadObject(this);
                    break;
                case 40:
                    _input.ReadObject(this);
                    break;
                case 41:
                    _input.ReadObject(this);
                    break;
                case 42:
                    _input.ReadObject(this);
                    break;
                case 43:
                    _input.ReadObject(this);
                    break;
                case 44:
                    _input.ReadObject(this);
                    break;
                case 45:
                    _input.ReadObject(this);
                    break;
                case 46:
                    _input.ReadObject(this);
                    break;
                case 47:
                    _input.ReadObject(this);
                    break;
                case 48:
                    _input.ReadObject(this);
                    break;
                case 49:
                    _input.ReadObject(this);
                    break;
                case 50:
                    _input.ReadObject(this);
                    break;
                case 51:
                    _input.ReadObject(this);
                    break;
                case 52:
                    _input.ReadObject(this);
                    break;
                case 53:
                    _input.ReadObject(this);
                    break;
                case 60:
                    _input.ReadObject(this);
                    break;
                // Reached by any key outside the listed set, including body keys such as 1, 2, 3
                // or 5 once a subclass has passed them down, and each is skipped.
                default:
                    _input.Skip();
                    break;
            }
        }

        /// <summary>
        /// Factory for an action whose concrete type is not known before reading. It looks at
        /// headers only to pick the type, then rewinds. The chosen object's ReadObject therefore
        /// sees every field from the start, including fields that came before the deciding key.
        /// </summary>
        public static BaseAction ReadAndCreate(ProtoInput _input)
        {
            // Marks the start of the object so that RestoreCheckpoint can return here once the
            // type scan is done.
            ProtoInput.CheckpointItem checkpoint = _input.StartCheckPoint();
            BaseAction _wresult = null;
            // Stops at the first header that names a subtype. The payload of that field is not
            // consumed here, because the later rewind reads it again anyway.
            while(_wresult == null)
            {
                int _key = _input.ReadFieldHeader();
                // A header of 0 ends the scan early, leaving _wresult null when no subtype key
                // appeared before it.
                if(_key == 0) { break; }
                switch(_key)
                {
                    case 10:
                        _wresult = new HighlightUiAction();
                        break;
                    case 11:
                        _wresult = new HighlightBuildingAction();
                        break;
                    case 12:
                        _wresult = new PromptAction();
                        break;
                    case 13:
                        _wresult = new SetSwitchAction();
                        break;
                    case 14:
                        _wresult = new GotoHomeworldAction();
                        break;
                    case 15:
                        _wresult = new GotoCampaignAction();
                        break;
                    case 16:
                        _wresult = new SetHudAction();
                        break;
                    case 17:
                        _wresult = new WorldAbilityAction();
                        break;
                    case 18:
                        _wresult = new WorldVariableAction();
                        break;
                    case 19:
                        _wresult = new WorldWaitAction();
                        break;
                    case 20:
                        _wresult = new WorldPauseAction();
                        break;
                    case 21:
                        _wresult = new PanCameraAction();
                        break;
                    case 22:
                        _wresult = new LockCameraAction();
                        break;
                    case 23:
                        _wresult = new ShakeCameraAction();
                        break;
                    // Example: headers 3 then 24. Key 3 hits the default and is skipped, and key
                    // 24 creates a HighlightWorldAction and ends the loop. After the rewind, that
                    // object's outer ReadKey passes key 3 to BaseAction.ReadKey to be skipped,
                    // then opens the body under 24, where fields 2 and 3 set x and y.
                    case 24:
                        _wresult = new HighlightWorldAction();
                        break;
                    case 25:
                        _wresult = new OpenDialogAction();
                        break;
                    case 26:
                        _wresult = new WorldGameEventAction();
                        break;
                    case 27:
                        _wresult = new AddUiPrefabAction();
                        break;
                    case 28:
                        _wresult = new SetDeployZone();
                        break;
                    case 29:
                        _wresult = new ZoomCameraAction();
                        break;
                    case 30:
                        _wresult = new SetTitanGivenAction();
                        break;
                    case 31:
                        _wresult = new WaitAction();
                        break;
                    case 32:
                        _wresult = new InvalidateContextAction();
                        break;
                    case 33:
                        _wresult = new RemoveUiPrefabAction();
                        break;
                    case 34:
                        _wresult = new ActivateUiAction();
                        break;
                    case 35:
                        _wresult = new ManaAction();
                        break;
                    case 36:
                        _wresult = new CloseDialogAction();
                        break;
                    case 37:
                        _wresult = new ShowNewsFeedStoryAction();
                        break;
                    case 38:
                        _wresult = new GotoShopAction();
                        break;
                    case 39:
                        _wresult = new AnalyticAction();
                        break;
                    case 40:
                        _wresult = new DemonstrateDragAction();
                        break;
                    case 41:
                        _wresult = new GotoWorldMapAction();
                        break;
                    case 42:
                        _wresult = new UseBoostAction();
                        break;
                    case 43:
                        _wresult = new GiveSquadsAction();
                        break;
                    case 44:
                        _wresult = new WorldBattleParamsAction();
                        break;
                    case 45:
                        _wresult = new ChooseAdvisorAction();
                        break;
                    case 46:
                        _wresult = new RandomNameAction();
                        break;
                    case 47:
                        _wresult = new EndBattleAction();
                        break;
                    case 48:
                        _wresult = new AskForPushPermissionAction();
                        break;
                    case 49:
                        _wresult = new GotoURLAction();
                        break;
                    case 50:
                        _wresult = new StoreDirectionAction();
                        break;
                    case 51:
                        _wresult = new FakeBattleTimeAction();
                        break;
                    case 52:
                        _wresult = new ShowReplayAction();
                        break;
                    case 53:
                        _wresult = new SpawnCanvasEnvironmentalVfxAction();
                        break;
                    case 60:
                        _wresult = new GotoLeaderboardAction();
                        break;
                    // Non-subtype keys are skipped so the scan can reach a later header. This is
                    // the only case that leaves _wresult null and keeps the loop running.
                    default:
                        _input.Skip();
                        break;
                }
            }
            // With no subtype key before the end, a plain BaseAction is returned. Its ReadKey then
            // skips every field, because none of them is a listed key.
            if(_wresult == null)
            {
                _wresult = new BaseAction();
            }
            // The rewind is needed because ReadObject would otherwise start after the deciding
            // header. The subtype would then never see its own key, and its fields would keep
            // their initial values.
            _input.RestoreCheckpoint(checkpoint);
            // If the stream holds two subtype keys, the first picks the type. The second passes
            // through the subtype's outer default into BaseAction.ReadKey, which reads its body
            // into this same object.
            _input.ReadObject(_wresult);
            return _wresult;
        }

        /// <summary>
        /// Writes nothing. Every subclass calls it first and then writes its own key and body, so
        /// the base level adds no fields to the stream.
        /// </summary>
        public override void Write(ProtoOutput _output) {}
    }
    /// <summary>
    /// Subtype key 11. Its body has one field, 1, which holds a BuildingSelector.
    /// </summary>
    public class HighlightBuildingAction : BaseAction
    {
        [DefaultValue(null)]
        public BuildingSelector selector = null;
        /// <summary>
        /// False while this object is handled at the outer level. It is true only while its nested
        /// body is being read or written, and it is reset straight after, so the next call starts
        /// at the outer level again.
        /// </summary>
        private bool _wbase = false;
        
        public HighlightBuildingAction() {}
        public HighlightBuildingAction(RakshaRoot root) : base(root) {}

        /// <summary>
        /// At the outer level only key 11 is claimed. Its body is read into this object with the
        /// flag raised, so the nested keys come back into this method and reach the first switch.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        // The selector type is passed explicitly and the result is cast. If field
                        // 1 is absent from the body, selector stays null, which matches what Write
                        // leaves out.
                        this.selector = (BuildingSelector)_input.ReadObject(typeof(BuildingSelector));
                        break;
                    default:
                        // Inside the body, any key other than 1 goes to BaseAction.ReadKey, which
                        // skips it unless it is itself a listed subtype key.
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 11:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        /// <summary>
        /// Works in two passes over the same object. The outer pass writes key 11 with this object
        /// as the nested value. The body pass, with _wbase true, writes only the fields.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                // The flag must be raised before the nested write, so that the body stored under
                // key 11 holds the fields and not another key 11 wrapper. Lowering it afterwards
                // lets the next Write start at the outer level.
                _wbase = true;
                _output.Write(11u, this);
                _wbase = false;
                return;
            }
            // A null selector writes nothing, and an absent field 1 reads back as null, so null
            // round-trips.
            if(this.selector != null)
            {
                _output.Write(1u, this.selector);
            }
        }

    }

    /// <summary>
    /// Subtype key 10. Its body carries only the key string, as field 1.
    /// </summary>
    public class HighlightUiAction : BaseAction
    {
        [DefaultValue("")]
        public string key = string.Empty;
        private bool _wbase = false;
        
        public HighlightUiAction() {}
        public HighlightUiAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        // Replaces the empty initial value. If field 1 appears twice in a body,
                        // the later value wins because each read overwrites.
                        this.key = _input.ReadString();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 10:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(10u, this);
                _wbase = false;
                return;
            }
            // Null and empty are both left out. A missing field reads back as string.Empty, so a
            // null key comes back as empty, not null.
            if(!string.IsNullOrEmpty(this.key))
            {
                _output.Write(1u, this.key);
            }
        }

    }

    /// <summary>
    /// Subtype key 24, with a world point in body fields 2 and 3. No field 1 is defined, so a field
    /// 1 inside the body goes to BaseAction.ReadKey and is skipped.
    /// </summary>
    public class HighlightWorldAction : BaseAction
    {
        [DefaultValue(0f)]
        public float x = 0.0f;
        [DefaultValue(0f)]
        public float y = 0.0f;
        private bool _wbase = false;
        
        public HighlightWorldAction() {}
        public HighlightWorldAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 2:
                        // Fields 2 and 3 are each read on their own, so a body holding only field
                        // 3 sets y and leaves x at 0.
                        this.x = _input.ReadFloat();
                        break;
                    case 3:
                        this.y = _input.ReadFloat();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 24:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(24u, this);
                _wbase = false;
                return;
            }
            // Zero coordinates are left out, and they read back as the 0 initialisers. Example: x
            // 0, y 4.5 writes only field 3. Because -0f != 0f is false, a negative zero is also
            // left out and reads back as positive zero.
            if(this.x != 0f)
            {
                _output.Write(2u, this.x);
            }
            if(this.y != 0f)
            {
                _output.Write(3u, this.y);
            }
        }

    }

    /// <summary>
    /// Subtype key 32 with an empty body. Only the presence of key 32 sets this type apart from the
    /// others.
    /// </summary>
    public class InvalidateContextAction : BaseAction
    {
        private bool _wbase = false;
        
        public InvalidateContextAction() {}
        public InvalidateContextAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                // The body switch has only a default, so every key inside the body is handed to
                // BaseAction.ReadKey.
                switch(_key)
                {
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 32:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                // The body pass falls through without writing, so the output is key 32 followed by
                // an empty nested body.
                base.Write(_output);
                _wbase = true;
                _output.Write(32u, this);
                _wbase = false;
                return;
            }
        }

    }

    /// <summary>
    /// Subtype key 29. Its body holds two floats: fov as field 1 and seconds as field 2, both
    /// starting at 0.
    /// </summary>
    public class ZoomCameraAction : BaseAction
    {
        [DefaultValue(0f)]
        public float fov = 0.0f;
        [DefaultValue(0f)]
        public float seconds = 0.0f;
        private bool _wbase = false;
        
        public ZoomCameraAction() {}
        public ZoomCameraAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        this.fov = _input.ReadFloat();
                        break;
                    case 2:
                        // Field 2 is read independently of field 1, so a body with only seconds
                        // leaves fov at 0.
                        this.seconds = _input.ReadFloat();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 29:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(29u, this);
                _wbase = false;
                return;
            }
            // Each float is written only when nonzero, and a missing one reads back as 0. Example:
            // fov 30, seconds 0 writes only field 1, and reading that body restores seconds as 0.
            if(this.fov != 0f)
            {
                _output.Write(1u, this.fov);
            }
            if(this.seconds != 0f)
            {
                _output.Write(2u, this.seconds);
            }
        }

    }

    /// <summary>
    /// Subtype key 22. Its body has one bool, locked, as field 1.
    /// </summary>
    public class LockCameraAction : BaseAction
    {
        [DefaultValue(false)]
        public bool locked = false;
        private bool _wbase = false;
        
        public LockCameraAction() {}
        public LockCameraAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        // A field 1 carrying false sets locked to false, which is the same as
                        // leaving the field out.
                        this.locked = _input.ReadBool();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 22:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(22u, this);
                _wbase = false;
                return;
            }
            // Only true is written. An empty body leaves locked at its false initialiser, so both
            // values round-trip.
            if(this.locked)
            {
                _output.Write(1u, this.locked);
            }
        }

    }

    /// <summary>
    /// Subtype key 35. Its body holds value as field 1 and add as field 2.
    /// </summary>
    public class ManaAction : BaseAction
    {
        [DefaultValue(0)]
        public int value = 0;
        private bool _wbase = false;
        /// <summary>
        /// Starts true, so a missing field 2 means true, and Write only ever emits false for it.
        /// </summary>
        [DefaultValue(true)]
        public bool add = true;
        
        public ManaAction() {}
        public ManaAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        // Field 1 is read with ReadIntZ to match the WriteZ used in Write; the
                        // reader and writer must stay paired.
                        this.value = _input.ReadIntZ();
                        break;
                    case 2:
                        this.add = _input.ReadBool();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 35:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(35u, this);
                _wbase = false;
                return;
            }
            // Example: value -5 with add true writes only field 1 through WriteZ. Value 0 with add
            // false writes only field 2, carrying false.
            if(this.value != 0)
            {
                _output.WriteZ(1u, this.value);
            }
            if(!this.add)
            {
                _output.Write(2u, this.add);
            }
        }

    }

    /// <summary>
    /// Subtype key 25. Its body carries a DialogChoice, stored as a uint in field 1.
    /// </summary>
    public class OpenDialogAction : BaseAction
    {
        [DefaultValue(DialogChoice.NoDialog)]
        public DialogChoice dialog = DialogChoice.NoDialog;
        private bool _wbase = false;
        
        public OpenDialogAction() {}
        public OpenDialogAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        // The raw uint is cast straight to DialogChoice. In C# such a cast keeps a
                        // number that has no named member rather than rejecting it.
                        this.dialog = (DialogChoice)_input.ReadUint();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 25:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(25u, this);
                _wbase = false;
                return;
            }
            // The enum is compared with 0 and, when nonzero, written as its uint value, which is
            // the form the read side casts back.
            if(this.dialog != 0)
            {
                _output.Write(1u, (uint)this.dialog);
            }
        }

    }

    /// <summary>
    /// Subtype key 41 with an empty body. Like InvalidateContextAction, only the key sets it apart.
    /// </summary>
    public class GotoWorldMapAction : BaseAction
    {
        private bool _wbase = false;
        
        public GotoWorldMapAction() {}
        public GotoWorldMapAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 41:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                // base.Write adds nothing here, so the key 41 wrapper around an empty body is the
                // whole output.
                base.Write(_output);
                _wbase = true;
                _output.Write(41u, this);
                _wbase = false;
                return;
            }
        }

    }

    /// <summary>
    /// Subtype key 45. Its body stores titan_id as field 1, and the titan property resolves that id
    /// through GameConfig.
    /// </summary>
    public class ChooseAdvisorAction : BaseAction
    {
        /// <summary>
        /// Cache for the titan property. It is filled on the first successful lookup and is not
        /// cleared when titan_id is later changed.
        /// </summary>
        private TitanTemplate _titan = null;
        [DefaultValue("")]
        public string titan_id = string.Empty;
        private bool _wbase = false;
        
        public ChooseAdvisorAction() {}
        public ChooseAdvisorAction(RakshaRoot root) : base(root) {}

        [global::JsonFx.Json.JsonIgnoreAttribute]
        public TitanTemplate titan { 
            get
            {
                if(_titan == null && !string.IsNullOrEmpty(titan_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if(db != null)
                    {
                        _titan = db.GetTitanById(titan_id);
                    }
                }
                return _titan;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        this.titan_id = _input.ReadString();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 45:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(45u, this);
                _wbase = false;
                return;
            }
            // Only the id is written and the resolved titan never is, so after a read the property
            // resolves again on first access.
            if(!string.IsNullOrEmpty(this.titan_id))
            {
                _output.Write(1u, this.titan_id);
            }
        }

    }

    /// <summary>
    /// Subtype key 36. Its body holds a dialog name as field 1 and an allDialogs flag as field 2.
    /// </summary>
    public class CloseDialogAction : BaseAction
    {
        [DefaultValue("")]
        public string dialog = string.Empty;
        [DefaultValue(false)]
        public bool allDialogs = false;
        private bool _wbase = false;
        
        public CloseDialogAction() {}
        public CloseDialogAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        this.dialog = _input.ReadString();
                        break;
                    case 2:
                        // Read independently of field 1, so a body may set allDialogs alone and
                        // leave dialog empty.
                        this.allDialogs = _input.ReadBool();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 36:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(36u, this);
                _wbase = false;
                return;
            }
            // Each field is optional in the stream. An empty dialog and a false allDialogs are
            // left out and read back as those same defaults.
            if(!string.IsNullOrEmpty(this.dialog))
            {
                _output.Write(1u, this.dialog);
            }
            if(this.allDialogs)
            {
                _output.Write(2u, this.allDialogs);
            }
        }

    }

    /// <summary>
    /// Subtype key 40. Its body holds start and finish points in fields 1 and 2 and a sprite id in
    /// field 3, which the sprite property resolves through GameConfig.
    /// </summary>
    public class DemonstrateDragAction : BaseAction
    {
        [DefaultValue(null)]
        public DragPoint start = null;
        [DefaultValue(null)]
        public DragPoint finish = null;
        private ScalingSprite _sprite = null;
        [DefaultValue("")]
        public string sprite_id = string.Empty;
        private bool _wbase = false;
        
        public DemonstrateDragAction() {}
        public DemonstrateDragAction(RakshaRoot root) : base(root) {}

        [global::JsonFx.Json.JsonIgnoreAttribute]
        public ScalingSprite sprite { 
            get
            {
                // Same lazy rule as the other id lookups: it searches only while the cache is null
                // and sprite_id is non-empty, and it caches the first non-null result.
                if(_sprite == null && !string.IsNullOrEmpty(sprite_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if(db != null)
                    {
                        _sprite = db.GetScalingSpriteById(sprite_id);
                    }
                }
                return _sprite;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        // Points are built by DragPoint.ReadAndCreate rather than by ReadObject,
                        // while Write stores them with _output.Write.
                        this.start = DragPoint.ReadAndCreate(_input);
                        break;
                    case 2:
                        this.finish = DragPoint.ReadAndCreate(_input);
                        break;
                    case 3:
                        this.sprite_id = _input.ReadString();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 40:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(40u, this);
                _wbase = false;
                return;
            }
            // Each part is written only when set. Example: start set, finish null and sprite_id
            // empty writes only field 1, and finish reads back as null.
            if(this.start != null)
            {
                _output.Write(1u, this.start);
            }
            if(this.finish != null)
            {
                _output.Write(2u, this.finish);
            }
            if(!string.IsNullOrEmpty(this.sprite_id))
            {
                _output.Write(3u, this.sprite_id);
            }
        }

    }

    /// <summary>
    /// Subtype key 47. Its body holds attackerWon, a BooleanOrDontCare stored as a uint in field 1.
    /// </summary>
    public class EndBattleAction : BaseAction
    {
        [DefaultValue(BooleanOrDontCare.True)]
        public BooleanOrDontCare attackerWon = BooleanOrDontCare.True;
        private bool _wbase = false;
        
        public EndBattleAction() {}
        public EndBattleAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        // Cast from the raw uint like the dialog field, so a number with no named
                        // member is kept as it is.
                        this.attackerWon = (BooleanOrDontCare)_input.ReadUint();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 47:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(47u, this);
                _wbase = false;
                return;
            }
            // Unlike the other enum here, the test for leaving the field out is against True,
            // which is the initialiser, not against 0. A missing field 1 therefore reads back as
            // True.
            if(this.attackerWon != BooleanOrDontCare.True)
            {
                _output.Write(1u, (uint)this.attackerWon);
            }
        }

    }

    /// <summary>
    /// Subtype key 51 with an empty body, written and read the same way as the other field-less
    /// actions.
    /// </summary>
    public class FakeBattleTimeAction : BaseAction
    {
        private bool _wbase = false;
        
        public FakeBattleTimeAction() {}
        public FakeBattleTimeAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                // The only key claimed at the outer level. Inside the body nothing is claimed, so
                // every nested key goes to BaseAction.ReadKey.
                case 51:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(51u, this);
                _wbase = false;
                return;
            }
        }

    }

    /// <summary>
    /// Subtype key 43. Its body holds troop_id as field 1, banner_id as field 2 and add as field 3,
    /// with add starting true.
    /// </summary>
    public class GiveSquadsAction : BaseAction
    {
        /// <summary>
        /// Cache for the troop property. It is kept separately from the banner cache, so one lookup
        /// failing does not affect the other.
        /// </summary>
        private TroopTemplate _troop = null;
        [DefaultValue("")]
        public string troop_id = string.Empty;
        private BannerTemplate _banner = null;
        [DefaultValue("")]
        public string banner_id = string.Empty;
        [DefaultValue(true)]
        public bool add = true;
        private bool _wbase = false;
        
        public GiveSquadsAction() {}
        public GiveSquadsAction(RakshaRoot root) : base(root) {}

        [global::JsonFx.Json.JsonIgnoreAttribute]
        public TroopTemplate troop { 
            get
            {
                // The lookup runs only while the cache is null and troop_id is non-empty. A null
                // result leaves the cache null, so a later get retries.
                if(_troop == null && !string.IsNullOrEmpty(troop_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if(db != null)
                    {
                        _troop = db.GetTroopById(troop_id);
                    }
                }
                return _troop;
            }
        }

        [global::JsonFx.Json.JsonIgnoreAttribute]
        public BannerTemplate banner { 
            get
            {
                // Same rule for banner. The two properties may each call GetDb, and both results
                // are cached on this object.
                if(_banner == null && !string.IsNullOrEmpty(banner_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if(db != null)
                    {
                        _banner = db.GetBannerById(banner_id);
                    }
                }
                return _banner;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        this.troop_id = _input.ReadString();
                        break;
                    case 2:
                        this.banner_id = _input.ReadString();
                        break;
                    case 3:
                        // A missing field 3 leaves add at true, so only a stored false changes it.
                        this.add = _input.ReadBool();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 43:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(43u, this);
                _wbase = false;
                return;
            }
            // Example: troop_id set, banner_id empty and add false writes fields 1 and 3. Reading
            // that body back leaves banner_id as string.Empty.
            if(!string.IsNullOrEmpty(this.troop_id))
            {
                _output.Write(1u, this.troop_id);
            }
            if(!string.IsNullOrEmpty(this.banner_id))
            {
                _output.Write(2u, this.banner_id);
            }
            if(!this.add)
            {
                _output.Write(3u, this.add);
            }
        }

    }

    /// <summary>
    /// Subtype key 15. Its body stores level_id as field 5, not 1, and the level property resolves
    /// it through GameConfig.
    /// </summary>
    public class GotoCampaignAction : BaseAction
    {
        private CampaignLevel _level = null;
        [DefaultValue("")]
        public string level_id = string.Empty;
        private bool _wbase = false;
        
        public GotoCampaignAction() {}
        public GotoCampaignAction(RakshaRoot root) : base(root) {}

        [global::JsonFx.Json.JsonIgnoreAttribute]
        public CampaignLevel level { 
            get
            {
                // It searches only while the cache is null and level_id is non-empty, and keeps
                // the first non-null result even if level_id changes later.
                if(_level == null && !string.IsNullOrEmpty(level_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if(db != null)
                    {
                        _level = db.GetCampaignLevelById(level_id);
                    }
                }
                return _level;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    // Field 5 is the only body key. A field 1 inside this body goes to
                    // BaseAction.ReadKey and is skipped, so the read and write sides must both use
                    // 5.
                    case 5:
                        this.level_id = _input.ReadString();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 15:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(15u, this);
                _wbase = false;
                return;
            }
            if(!string.IsNullOrEmpty(this.level_id))
            {
                _output.Write(5u, this.level_id);
            }
        }

    }

    /// <summary>
    /// Subtype key 14 with an empty body, handled like the other actions that have no fields.
    /// </summary>
    public class GotoHomeworldAction : BaseAction
    {
        private bool _wbase = false;
        
        public GotoHomeworldAction() {}
        public GotoHomeworldAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 14:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                // Writes nothing at the base level, so the output is key 14 followed by an empty
                // body.
                base.Write(_output);
                _wbase = true;
                _output.Write(14u, this);
                _wbase = false;
                return;
            }
        }

    }

    /// <summary>
    /// Subtype key 60, the only listed key outside the 10 to 53 run. Its body holds a plain
    /// leaderboardEventId string as field 1, with no GameConfig lookup.
    /// </summary>
    public class GotoLeaderboardAction : BaseAction
    {
        [DefaultValue("")]
        public string leaderboardEventId = string.Empty;
        private bool _wbase = false;
        
        public GotoLeaderboardAction() {}
        public GotoLeaderboardAction(RakshaRoot root) : base(root) {}

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        this.leaderboardEventId = _input.ReadString();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                // Key 60 has to match both switches in BaseAction and the tag used in Write, or a
                // written object would not be read back as this type.
                case 60:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(60u, this);
                _wbase = false;
                return;
            }
            // An empty id is left out and reads back as string.Empty.
            if(!string.IsNullOrEmpty(this.leaderboardEventId))
            {
                _output.Write(1u, this.leaderboardEventId);
            }
        }

    }

    /// <summary>
    /// Subtype key 38. Its body stores shopCategory_id as field 1, and the shopCategory property
    /// resolves it through GameConfig.
    /// </summary>
    public class GotoShopAction : BaseAction
    {
        private ShopCategory _shopCategory = null;
        [DefaultValue("")]
        public string shopCategory_id = string.Empty;
        private bool _wbase = false;
        
        public GotoShopAction() {}
        public GotoShopAction(RakshaRoot root) : base(root) {}

        [global::JsonFx.Json.JsonIgnoreAttribute]
        public ShopCategory shopCategory { 
            get
            {
                // Same caching rule as the other lookups: there is no lookup while the id is
                // empty, a null result is retried on the next get, and a found category is kept.
                if(_shopCategory == null && !string.IsNullOrEmpty(shopCategory_id))
                {
                    GameConfig db = base.GetDb<GameConfig>();
                    if(db != null)
                    {
                        _shopCategory = db.GetShopCategoryById(shopCategory_id);
                    }
                }
                return _shopCategory;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            if(_wbase)
            {
                switch(_key)
                {
                    case 1:
                        this.shopCategory_id = _input.ReadString();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
                return;
            }
            switch(_key)
            {
                case 38:
                    _wbase = true;
                    _input.ReadObject(this);
                    _wbase = false;
                    break;
                default:
                    base.ReadKey(_key, _input);
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if(!_wbase)
            {
                base.Write(_output);
                _wbase = true;
                _output.Write(38u, this);
                _wbase = false;
                return;
            }
            // Only the id is written, so the cached category is rebuilt from the id on first
            // access after a read.
            if(!string.IsNullOrEmpty(this.shopCategory_id))
            {
                _output.Write(1u, this.shopCategory_id);
            }
        }

    }

}

/*
 * Holds one DevicePlatform value for a requirement and serializes it as a uint in a block nested
 * under key 34, after the RequirementTemplate fields. ReadKey and Write check _wbase to know
 * whether they run in the outer pass, which covers base data and the nesting, or the inner pass,
 * which covers Platform.
 */
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
	public class DevicePlatformRequirement : RequirementTemplate
	{
		public DevicePlatformRequirement()
		{
		}

		public DevicePlatformRequirement(raksha.RakshaRoot root) : base(root)
		{
		}

		[DefaultValue(DevicePlatform.UnknownPlatform)]
		public DevicePlatform Platform;
		bool _wbase = false;	
		protected override void ReadKey(int _key, raksha.ProtoInput _input)
                        {
                                if (_wbase)
                                {
                                        switch (_key)
                                        {
                                                // The uint is cast straight to DevicePlatform; C#
                                                // keeps a number that matches no member as that raw
                                                // value.
                                                case 1: Platform = (DevicePlatform)_input.ReadUint();
                                                        break;
                                                default: base.ReadKey(_key, _input); break; 
                                        }
                                }
                                else if (_key == 34)
                                {
                                        _wbase = true;
                                        _input.ReadObject(this);
                                        _wbase = false;
                                }
                                else base.ReadKey(_key, _input);
                        }

                        public override void Write(raksha.ProtoOutput _output)
                        {
                                if (!_wbase)
                                {
                                        base.Write(_output);
                                        _wbase = true;
                                        _output.Write(34, this);
                                        _wbase = false;
                                }
                                else
                                {
						// The enum's zero value is omitted, and a read without key 1 leaves
						// Platform at that zero value.
						if (Platform != default(DevicePlatform)) _output.Write(1, (uint)Platform);
                                }
                        }
	}
}

/*
 * Defines five records that pair one value (bool, int, long, int seconds or string) with the
 * qualifiers platform, environment, buildEnv, envGroup and, for the bool and string forms, lang.
 * All five share one key layout: 1 environment, 2 value, 3 buildEnv, 4 platform, 5 envGroup, 6
 * lang. As a result the qualifiers are read the same way whatever value type is stored. Write
 * leaves out empty strings, zero or false values and a platform whose numeric value is 0, so a
 * reader keeps the field initializers for those.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.wolf.config {
	/// <summary>
	/// generated class for EnvironmentBool
	/// </summary>
	public class EnvironmentBool : RakshaItem {
		/// <summary>
		/// Declared first but carried under key 2; environment takes key 1.
		/// </summary>
		[DefaultValueAttribute(false)]
		public bool value;
		[DefaultValueAttribute(DevicePlatform.UnknownPlatform)]
		public DevicePlatform platform;
		[DefaultValueAttribute("")]
		public string environment = string.Empty;
		[DefaultValueAttribute("")]
		public string buildEnv = string.Empty;
		[DefaultValueAttribute("")]
		public string envGroup = string.Empty;
		[DefaultValueAttribute("")]
		public string lang = string.Empty;

		public EnvironmentBool() {
		}

		public EnvironmentBool(RakshaRoot root) : base(root) {
		}

		/// <summary>
		/// Each case assigns one field. If a key appears twice in the stream, the later value
		/// overwrites the earlier one.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1: environment = _input.ReadString(); break;
				case 2: value = _input.ReadBool(); break;
				case 3: buildEnv = _input.ReadString(); break;
				// platform travels as an unsigned integer and is cast back to DevicePlatform. Any
				// number read becomes an enum value, even one with no named member.
				case 4: platform = (DevicePlatform)_input.ReadUint(); break;
				case 5: envGroup = _input.ReadString(); break;
				case 6: lang = _input.ReadString(); break;
				// Unrecognized keys are skipped rather than rejected.
				default: _input.Skip(); break;
			}
		}

		/// <summary>
		/// Emits only non-default fields in ascending key order. For example, environment "x" with
		/// value true and nothing else set writes keys 1 and 2 only.
		/// </summary>
		public override void Write(ProtoOutput _output) {
			if (!string.IsNullOrEmpty(environment)) _output.Write(1, environment);
			// false is never written; on read the field then stays at its initialized false.
			if (value) _output.Write(2, value);
			if (!string.IsNullOrEmpty(buildEnv)) _output.Write(3, buildEnv);
			// Compared with 0 rather than with a named member. A platform whose numeric value is 0
			// is left out, and any other is sent as a uint.
			if (platform != 0) _output.Write(4, (uint)platform);
			if (!string.IsNullOrEmpty(envGroup)) _output.Write(5, envGroup);
			if (lang != string.Empty) _output.Write(6, lang);
		}
	}

	/// <summary>
	/// generated class for EnvironmentInt
	/// </summary>
	public class EnvironmentInt : RakshaItem {
		[DefaultValueAttribute(0)]
		public int value;
		[DefaultValueAttribute(DevicePlatform.UnknownPlatform)]
		public DevicePlatform platform;
		[DefaultValueAttribute("")]
		public string environment = string.Empty;
		[DefaultValueAttribute("")]
		public string buildEnv = string.Empty;
		[DefaultValueAttribute("")]
		public string envGroup = string.Empty;

		public EnvironmentInt() {
		}

		public EnvironmentInt(RakshaRoot root) : base(root) {
		}

		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1: environment = _input.ReadString(); break;
				// Uses the same Z encoding as the WriteZ call for key 2. Both sides must agree.
				case 2: value = _input.ReadIntZ(); break;
				case 3: buildEnv = _input.ReadString(); break;
				case 4: platform = (DevicePlatform)_input.ReadUint(); break;
				case 5: envGroup = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		/// <summary>
		/// Same layout as EnvironmentBool without lang, so key 6 would be skipped on read here.
		/// </summary>
		public override void Write(ProtoOutput _output) {
			if (!string.IsNullOrEmpty(environment)) _output.Write(1, environment);
			if (value != 0) _output.WriteZ(2, value);
			if (!string.IsNullOrEmpty(buildEnv)) _output.Write(3, buildEnv);
			if (platform != 0) _output.Write(4, (uint)platform);
			if (!string.IsNullOrEmpty(envGroup)) _output.Write(5, envGroup);
		}
	}

	/// <summary>
	/// generated class for EnvironmentLong
	/// </summary>
	public class EnvironmentLong : RakshaItem {
		[DefaultValueAttribute(0L)]
		public long value;
		[DefaultValueAttribute(DevicePlatform.UnknownPlatform)]
		public DevicePlatform platform;
		[DefaultValueAttribute("")]
		public string environment = string.Empty;
		[DefaultValueAttribute("")]
		public string buildEnv = string.Empty;
		[DefaultValueAttribute("")]
		public string envGroup = string.Empty;

		public EnvironmentLong() {
		}

		public EnvironmentLong(RakshaRoot root) : base(root) {
		}

		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1: environment = _input.ReadString(); break;
				// Reads key 2 with ReadLongZ, the long counterpart of the ReadIntZ used by the int
				// and seconds records.
				case 2: value = _input.ReadLongZ(); break;
				case 3: buildEnv = _input.ReadString(); break;
				case 4: platform = (DevicePlatform)_input.ReadUint(); break;
				case 5: envGroup = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output) {
			if (!string.IsNullOrEmpty(environment)) _output.Write(1, environment);
			if (value != 0) _output.WriteZ(2, value);
			if (!string.IsNullOrEmpty(buildEnv)) _output.Write(3, buildEnv);
			if (platform != 0) _output.Write(4, (uint)platform);
			if (!string.IsNullOrEmpty(envGroup)) _output.Write(5, envGroup);
		}
	}

	/// <summary>
	/// generated class for EnvironmentSeconds
	/// </summary>
	public class EnvironmentSeconds : RakshaItem {
		/// <summary>
		/// Stored as a plain int. Nothing here converts it to a time span, and its wire form
		/// matches EnvironmentInt key for key.
		/// </summary>
		[DefaultValueAttribute(0)]
		public int value;
		[DefaultValueAttribute(DevicePlatform.UnknownPlatform)]
		public DevicePlatform platform;
		[DefaultValueAttribute("")]
		public string environment = string.Empty;
		[DefaultValueAttribute("")]
		public string buildEnv = string.Empty;
		[DefaultValueAttribute("")]
		public string envGroup = string.Empty;

		public EnvironmentSeconds() {
		}

		public EnvironmentSeconds(RakshaRoot root) : base(root) {
		}

		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1: environment = _input.ReadString(); break;
				case 2: value = _input.ReadIntZ(); break;
				case 3: buildEnv = _input.ReadString(); break;
				case 4: platform = (DevicePlatform)_input.ReadUint(); break;
				case 5: envGroup = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output) {
			if (!string.IsNullOrEmpty(environment)) _output.Write(1, environment);
			if (value != 0) _output.WriteZ(2, value);
			if (!string.IsNullOrEmpty(buildEnv)) _output.Write(3, buildEnv);
			if (platform != 0) _output.Write(4, (uint)platform);
			if (!string.IsNullOrEmpty(envGroup)) _output.Write(5, envGroup);
		}
	}

	/// <summary>
	/// generated class for EnvironmentString
	/// </summary>
	public class EnvironmentString : RakshaItem {
		[DefaultValueAttribute("")]
		public string value = string.Empty;
		[DefaultValueAttribute(DevicePlatform.UnknownPlatform)]
		public DevicePlatform platform;
		[DefaultValueAttribute("")]
		public string environment = string.Empty;
		[DefaultValueAttribute("")]
		public string buildEnv = string.Empty;
		[DefaultValueAttribute("")]
		public string envGroup = string.Empty;
		[DefaultValueAttribute("")]
		public string lang = string.Empty;

		public EnvironmentString() {
		}

		public EnvironmentString(RakshaRoot root) : base(root) {
		}

		protected override void ReadKey(int _key, ProtoInput _input) {
			switch(_key) {
				case 1: environment = _input.ReadString(); break;
				// Read as a string under key 2, the same key the other records use for their typed
				// value.
				case 2: value = _input.ReadString(); break;
				case 3: buildEnv = _input.ReadString(); break;
				case 4: platform = (DevicePlatform)_input.ReadUint(); break;
				case 5: envGroup = _input.ReadString(); break;
				case 6: lang = _input.ReadString(); break;
				default: _input.Skip(); break;
			}
		}

		public override void Write(ProtoOutput _output) {
			if (!string.IsNullOrEmpty(environment)) _output.Write(1, environment);
			// A null or empty value is not written, so it reads back as string.Empty.
			if (!string.IsNullOrEmpty(value)) _output.Write(2, value);
			if (!string.IsNullOrEmpty(buildEnv)) _output.Write(3, buildEnv);
			if (platform != 0) _output.Write(4, (uint)platform);
			if (!string.IsNullOrEmpty(envGroup)) _output.Write(5, envGroup);
			if (lang != string.Empty) _output.Write(6, lang);
		}
	}
}

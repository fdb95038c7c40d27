/*
 * Declares protobuf-net contracts for exchanging device parameters: a read-side parameter message
 * whose identifier is a oneof over three enum-typed id fields, plus value, scaling, unit and
 * access levels, and write-side messages that carry only one id field and a value. The oneof
 * members of ParameterTExternalContract and ValueTExternalContract each share one
 * discriminated-union field, so setting a member replaces whatever case was set before. Their
 * ShouldSerialize methods let the serializer emit only the active case. The write-side classes
 * reuse the proto name parameter_t and the same field numbers, so each is a narrower view of that
 * message's layout, and the enums fix the numeric wire values of parameter ids, access levels,
 * profiles and log sources.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace AlvaNex.DataContracts.External
{
    /// <summary>
    /// Describes one parameter as read back: fields 1 to 3 form a oneof that names the parameter in
    /// one of three id spaces, and fields 4 to 8 carry its value, scaling, unit and read and write
    /// access levels.
    /// </summary>
    [ProtoContract(Name = @"parameter_t")]
    public class ParameterTExternalContract : BaseExternalContract
    {
        /// <summary>
        /// Backing store for all three id properties: it keeps the active field number as
        /// discriminator and the enum as an Int32, so at most one of ControlUnit, ModulA and VariA
        /// is set at a time, and the default struct has discriminator 0, meaning no case.
        /// </summary>
        private global::ProtoBuf.DiscriminatedUnion32 __pbn__id;

        [ProtoMember(1, DataFormat = DataFormat.FixedSize, IsRequired = true)]
        public Enums.ExternalControlUnitParameterIdEnumContract ControlUnit
        {
            // Returns the stored enum only while discriminator 1 is active; otherwise it falls
            // back to CmnProductId, the 0 member, so reading this after ModulA was set yields
            // CmnProductId rather than an error, and IdCase is the way to tell the cases apart.
            get => __pbn__id.Is(1) ? ((Enums.ExternalControlUnitParameterIdEnumContract)__pbn__id.Int32) : Enums.ExternalControlUnitParameterIdEnumContract.CmnProductId;
            // Assigning replaces the whole union: setting ControlUnit to SystemStatus (38) after
            // VariA was set leaves discriminator 1 holding 38, and VariA then reads back as its
            // fallback PumpType.
            set => __pbn__id = new global::ProtoBuf.DiscriminatedUnion32(1, (int)value);
        }
        /// <summary>
        /// Conditional-serialization hook for protobuf-net; true only while field 1 is the active
        /// case.
        /// </summary>
        public bool ShouldSerializecontrolUnit() => __pbn__id.Is(1);
        /// <summary>
        /// Clears the union only if field 1 is the active case; if another id case is set, that
        /// case is left untouched.
        /// </summary>
        public void ResetcontrolUnit() => global::ProtoBuf.DiscriminatedUnion32.Reset(ref __pbn__id, 1);

        /// <summary>
        /// Field 2 of the same oneof, following the ControlUnit pattern and falling back to
        /// Pumptype when another case or none is active.
        /// </summary>
        [ProtoMember(2, DataFormat = DataFormat.FixedSize, IsRequired = true)]
        public Enums.ExternalPumpModulAParameterIdEnumContract ModulA
        {
            get => __pbn__id.Is(2) ? ((Enums.ExternalPumpModulAParameterIdEnumContract)__pbn__id.Int32) : Enums.ExternalPumpModulAParameterIdEnumContract.Pumptype;
            set => __pbn__id = new global::ProtoBuf.DiscriminatedUnion32(2, (int)value);
        }
        public bool ShouldSerializemodulA() => __pbn__id.Is(2);
        public void ResetmodulA() => global::ProtoBuf.DiscriminatedUnion32.Reset(ref __pbn__id, 2);

        /// <summary>
        /// Field 3 of the oneof, with PumpType as the value returned when it is not the active
        /// case.
        /// </summary>
        [ProtoMember(3, DataFormat = DataFormat.FixedSize, IsRequired = true)]
        public Enums.ExternalPumpVariAParameterIdEnumContract VariA
        {
            get => __pbn__id.Is(3) ? ((Enums.ExternalPumpVariAParameterIdEnumContract)__pbn__id.Int32) : Enums.ExternalPumpVariAParameterIdEnumContract.PumpType;
            set => __pbn__id = new global::ProtoBuf.DiscriminatedUnion32(3, (int)value);
        }
        public bool ShouldSerializevariA() => __pbn__id.Is(3);
        public void ResetvariA() => global::ProtoBuf.DiscriminatedUnion32.Reset(ref __pbn__id, 3);

        /// <summary>
        /// Sub-message holding the parameter's current value as either text or a number; it has no
        /// initializer, so it stays null until assigned or read from the wire.
        /// </summary>
        [ProtoMember(4, Name = @"value", DataFormat = DataFormat.FixedSize, IsRequired = true)]
        public ValueTExternalContract Value { get; set; }

        /// <summary>
        /// Range and step for the value; also null until assigned.
        /// </summary>
        [ProtoMember(5, Name = @"scaling", DataFormat = DataFormat.FixedSize, IsRequired = true)]
        public ScalingTExternalContract Scaling { get; set; }

        [ProtoMember(6, Name = @"unit", DataFormat = DataFormat.FixedSize, IsRequired = true)]
        public Enums.ExternalUnitTEnumContract Unit { get; set; }

        /// <summary>
        /// Read and Write share the access-level enum, whose 0 member is UnknownLevel, so a level
        /// never assigned reads as UnknownLevel.
        /// </summary>
        [ProtoMember(7, Name = @"read", DataFormat = DataFormat.FixedSize, IsRequired = true)]
        public Enums.ExternalAccessLevelEnumContract Read { get; set; }

        [ProtoMember(8, Name = @"write", DataFormat = DataFormat.FixedSize, IsRequired = true)]
        public Enums.ExternalAccessLevelEnumContract Write { get; set; }


        /// <summary>
        /// Casts the raw discriminator straight to the case enum, which works because the case
        /// values 1 to 3 equal the ProtoMember numbers of ControlUnit, ModulA and VariA, and 0 maps
        /// to None when no id has been set or after the active case was reset.
        /// </summary>
        public Enums.ExternalIdOneofCaseEnumContract IdCase => (Enums.ExternalIdOneofCaseEnumContract)__pbn__id.Discriminator;
    }




    /// <summary>
    /// Range and resolution of a parameter value: Max and Min are 64-bit integers while Step is a
    /// double, so the step can be fractional even though the bounds are whole numbers.
    /// </summary>
    [ProtoContract(Name = @"scaling_t")]
    public class ScalingTExternalContract : BaseExternalContract
    {
        [ProtoMember(1, Name = @"max")]
        public long Max { get; set; }

        [ProtoMember(2, Name = @"min")]
        public long Min { get; set; }

        [ProtoMember(3, Name = @"step")]
        public double Step { get; set; }
    }




    /// <summary>
    /// Oneof holding a parameter value as text (field 1) or a 64-bit number (field 2);
    /// UseProtoMembersOnly limits serialization to the ProtoMember-marked properties, so only Text
    /// and Number are considered for the wire.
    /// </summary>
    [ProtoContract(Name = @"value_t", UseProtoMembersOnly = true)]
    public class ValueTExternalContract : BaseExternalContract
    {
        /// <summary>
        /// Single backing store for both cases; DiscriminatedUnion64Object keeps a reference slot
        /// for the string and a 64-bit slot for the number next to the discriminator, so assigning
        /// either property discards the other.
        /// </summary>
        private global::ProtoBuf.DiscriminatedUnion64Object __pbn__value;

        /// <summary>
        /// The DefaultValue of "" matches what the getter returns when Text is not the active case.
        /// </summary>
        [ProtoMember(1, Name = @"text", IsRequired = true), global::System.ComponentModel.DefaultValue("")]
        public string Text
        {
            // Returns "" rather than null whenever Number is active or nothing is set, so an empty
            // string alone cannot tell "no text" from "empty text"; ValueCase answers that.
            get => __pbn__value.Is(1) ? ((string)__pbn__value.Object) : "";
            // Setting Text moves the union to case 1: after Number = 42 and then Text = "on",
            // Number reads 0 and ValueCase reports case 1.
            set => __pbn__value = new global::ProtoBuf.DiscriminatedUnion64Object(1, value);
        }

        /// <summary>
        /// protobuf-net calls this to decide whether to write field 1, so only the active case is
        /// emitted.
        /// </summary>
        public bool ShouldSerializeText() => __pbn__value.Is(1);
        /// <summary>
        /// Clears the value only while Text is the active case.
        /// </summary>
        public void ResetText() => global::ProtoBuf.DiscriminatedUnion64Object.Reset(ref __pbn__value, 1);

        [ProtoMember(2, Name = @"number", IsRequired = true)]
        public long Number
        {
            // Yields 0 when Text is active or no case is set, so a 0 here is ambiguous without
            // checking ValueCase.
            get => __pbn__value.Is(2) ? ((long)__pbn__value.Int64) : default(long);
            set => __pbn__value = new global::ProtoBuf.DiscriminatedUnion64Object(2, value);
        }
        /// <summary>
        /// Same hook for field 2, true only while Number is the active case.
        /// </summary>
        public bool ShouldSerializeNumber() => __pbn__value.Is(2);
        public void ResetNumber() => global::ProtoBuf.DiscriminatedUnion64Object.Reset(ref __pbn__value, 2);

        /// <summary>
        /// Exposes the discriminator value 0, 1 or 2 cast to the case enum; 1 and 2 are the
        /// ProtoMember numbers of Text and Number.
        /// </summary>
        public Enums.ExternalValueOneofCaseEnumContract ValueCase => (Enums.ExternalValueOneofCaseEnumContract)__pbn__value.Discriminator;
    }




    /// <summary>
    /// Write request for control-unit parameters: a repeated field 1 whose entries use only the
    /// ControlUnit id and a value.
    /// </summary>
    [ProtoContract(Name = @"parameters_t")]
    public class WriteParametersControlUnitExternalContract : BaseExternalContract
    {
        /// <summary>
        /// Initialized to an empty list so callers can Add without a null check; an empty list puts
        /// no entries on the wire.
        /// </summary>
        [ProtoMember(1, Name = @"parameter")]
        public List<WriteParameterControlUnitExternalContract> Parameters { get; set; } = new List<WriteParameterControlUnitExternalContract>();
    }




    /// <summary>
    /// Same wrapper shape for ModulA parameter ids; it shares the proto name parameters_t with the
    /// other two wrappers, so the wrapper chosen decides how entries are typed.
    /// </summary>
    [ProtoContract(Name = @"parameters_t")]
    public class WriteParametersPumpModulAExternalContract : BaseExternalContract
    {
        [ProtoMember(1, Name = @"parameter")]
        public List<WriteParameterPumpModulAExternalContract> Parameters { get; set; } = new List<WriteParameterPumpModulAExternalContract>();
    }




    /// <summary>
    /// Third wrapper of the same shape, for VariA parameter ids.
    /// </summary>
    [ProtoContract(Name = @"parameters_t")]
    public class WriteParametersPumpVariAExternalContract : BaseExternalContract
    {
        [ProtoMember(1, Name = @"parameter")]
        public List<WriteParameterPumpVariAExternalContract> Parameters { get; set; } = new List<WriteParameterPumpVariAExternalContract>();
    }




    /// <summary>
    /// Write-side subset of parameter_t: it keeps field 1 from the read-side oneof and field 4 for
    /// the value and drops scaling, unit and access levels, so a message built here lines up with
    /// ParameterTExternalContract for the ControlUnit case.
    /// </summary>
    [ProtoContract(Name = @"parameter_t")]
    public class WriteParameterControlUnitExternalContract : BaseExternalContract
    {

        /// <summary>
        /// A plain property rather than a union member, so it always holds a value; IsRequired
        /// makes protobuf-net write it even at 0 (CmnProductId), which would otherwise be skipped
        /// as the default.
        /// </summary>
        [ProtoMember(1, DataFormat = DataFormat.FixedSize, IsRequired = true)]
        public Enums.ExternalControlUnitParameterIdEnumContract ControlUnit { get; set; }

        /// <summary>
        /// Starts as a new ValueTExternalContract with no case set; unless Text or Number is
        /// assigned, the value sub-message carries neither.
        /// </summary>
        [ProtoMember(4, Name = @"value", IsRequired = true)]
        public ValueTExternalContract Value { get; set; } = new ValueTExternalContract();
    }

    /// <summary>
    /// Same shape using field 2 for the ModulA id, matching the second case of the read-side oneof.
    /// </summary>
    [ProtoContract(Name = @"parameter_t")]
    public class WriteParameterPumpModulAExternalContract : BaseExternalContract
    {

        /// <summary>
        /// As with ControlUnit, IsRequired keeps an id of 0 on the wire.
        /// </summary>
        [ProtoMember(2, DataFormat = DataFormat.FixedSize, IsRequired = true)]
        public Enums.ExternalPumpModulAParameterIdEnumContract ModulA { get; set; }

        [ProtoMember(4, Name = @"value", IsRequired = true)]
        public ValueTExternalContract Value { get; set; } = new ValueTExternalContract();
    }

    /// <summary>
    /// Same shape using field 3 for the VariA id, matching the third case of the read-side oneof.
    /// </summary>
    [ProtoContract(Name = @"parameter_t")]
    public class WriteParameterPumpVariAExternalContract : BaseExternalContract
    {

        [ProtoMember(3, DataFormat = DataFormat.FixedSize, IsRequired = true)]
        public Enums.ExternalPumpVariAParameterIdEnumContract VariA { get; set; }

        [ProtoMember(4, Name = @"value", IsRequired = true)]
        public ValueTExternalContract Value { get; set; } = new ValueTExternalContract();
    }
}

namespace AlvaNex.DataContracts.Enums
{
    /// <summary>
    /// Access levels used for Read and Write; the numeric values are what go on the wire while
    /// ProtoEnum names only set the schema names, so renumbering breaks compatibility with existing
    /// peers.
    /// </summary>
    [ProtoContract(Name = @"accessLevel_t")]
    public enum ExternalAccessLevelEnumContract
    {
        [ProtoEnum(Name = @"unknownLevel")]
        UnknownLevel = 0,
        [ProtoEnum(Name = @"dev")]
        Dev = 1,
        [ProtoEnum(Name = @"manufact")]
        Manufact = 2,
        [ProtoEnum(Name = @"service")]
        Service = 3,
        [ProtoEnum(Name = @"user")]
        User = 4,
    }

    /// <summary>
    /// Communication profiles; 0 is Unknown, the value an unset field of this type reads as.
    /// </summary>
    [ProtoContract(Name = @"comProfile_t")]
    public enum ExternalComProfileEnumContract
    {
        [ProtoEnum(Name = @"unknown")]
        Unknown = 0,
        [ProtoEnum(Name = @"dismessa")]
        Dismessa = 1,
        [ProtoEnum(Name = @"modulA")]
        ModulA = 2,
        [ProtoEnum(Name = @"variA")]
        VariA = 3,
    }

    /// <summary>
    /// Communication version; besides the 0 member, which reuses the name UnknownLevel, only
    /// Version1 is defined.
    /// </summary>
    [ProtoContract(Name = @"communicationVersion_t")]
    public enum ExternalCommunicationVersionContract
    {
        [ProtoEnum(Name = @"unknownLevel")]
        UnknownLevel = 0,
        [ProtoEnum(Name = @"Version1")]
        Version1 = 1,
    }

    /// <summary>
    /// Parameter ids of the control unit, numbered contiguously from 0 to 132; these numbers travel
    /// in ParameterTExternalContract.ControlUnit and
    /// WriteParameterControlUnitExternalContract.ControlUnit.
    /// </summary>
    [ProtoContract(Name = @"controlUnit_parameterId_t")]
    public enum ExternalControlUnitParameterIdEnumContract
    {
        /// <summary>
        /// Being 0, this is also what the read-side ControlUnit getter returns when that case is
        /// not active, so check IdCase before trusting it.
        /// </summary>
        [ProtoEnum(Name = @"cmn_product_id")]
        CmnProductId = 0,
        [ProtoEnum(Name = @"cmn_system_parameter_profile_id")]
        CmnSystemParameterProfileId = 1,
        [ProtoEnum(Name = @"cmn_system_event_profile_id")]
        CmnSystemEventProfileId = 2,
        [ProtoEnum(Name = @"cmn_fw_version")]
        CmnFwVersion = 3,
        [ProtoEnum(Name = @"cmn_fw_signature")]
        CmnFwSignature = 4,
        [ProtoEnum(Name = @"log_size")]
        LogSize = 5,
        [ProtoEnum(Name = @"log_count")]
        LogCount = 6,
        [ProtoEnum(Name = @"log_index")]
        LogIndex = 7,
        [ProtoEnum(Name = @"version_rtos")]
        VersionRtos = 8,
        [ProtoEnum(Name = @"version_hal")]
        VersionHal = 9,
        [ProtoEnum(Name = @"version_cmsis")]
        VersionCmsis = 10,
        [ProtoEnum(Name = @"version_bdlc")]
        VersionBdlc = 11,
        [ProtoEnum(Name = @"factory_product_name")]
        FactoryProductName = 12,
        [ProtoEnum(Name = @"factory_item_number")]
        FactoryItemNumber = 13,
        [ProtoEnum(Name = @"factory_serial_number")]
        FactorySerialNumber = 14,
        [ProtoEnum(Name = @"factory_assembly_time")]
        FactoryAssemblyTime = 15,
        [ProtoEnum(Name = @"factory_order_number")]
        FactoryOrderNumber = 16,
        [ProtoEnum(Name = @"customer_name")]
        CustomerName = 17,
        [ProtoEnum(Name = @"customer_phone")]
        CustomerPhone = 18,
        [ProtoEnum(Name = @"customer_street")]
        CustomerStreet = 19,
        [ProtoEnum(Name = @"customer_location")]
        CustomerLocation = 20,
        [ProtoEnum(Name = @"customer_zip")]
        CustomerZip = 21,
        [ProtoEnum(Name = @"customer_country")]
        CustomerCountry = 22,
        [ProtoEnum(Name = @"customer_system_name")]
        CustomerSystemName = 23,
        [ProtoEnum(Name = @"customer_motor_type_0")]
        CustomerMotorType0 = 24,
        [ProtoEnum(Name = @"customer_motor_type_1")]
        CustomerMotorType1 = 25,
        [ProtoEnum(Name = @"system_type")]
        SystemType = 26,
        [ProtoEnum(Name = @"system_double_motor")]
        SystemDoubleMotor = 27,
        [ProtoEnum(Name = @"system_motor_mode_0")]
        SystemMotorMode0 = 28,
        [ProtoEnum(Name = @"system_motor_mode_1")]
        SystemMotorMode1 = 29,
        [ProtoEnum(Name = @"system_maintenance_warning_enable")]
        SystemMaintenanceWarningEnable = 30,
        [ProtoEnum(Name = @"system_maintenance_warning_trigger")]
        SystemMaintenanceWarningTrigger = 31,
        [ProtoEnum(Name = @"system_maintenance_warning_interval")]
        SystemMaintenanceWarningInterval = 32,
        [ProtoEnum(Name = @"system_unix_timestamp")]
        SystemUnixTimestamp = 33,
        [ProtoEnum(Name = @"system_virgin_is_active")]
        SystemVirginIsActive = 34,
        [ProtoEnum(Name = @"system_failure")]
        SystemFailure = 35,
        [ProtoEnum(Name = @"system_alarm")]
        SystemAlarm = 36,
        [ProtoEnum(Name = @"system_warning")]
        SystemWarning = 37,
        [ProtoEnum(Name = @"system_status")]
        SystemStatus = 38,
        [ProtoEnum(Name = @"motor_mode_motor_0")]
        MotorModeMotor0 = 39,
        [ProtoEnum(Name = @"motor_rated_current_motor_0")]
        MotorRatedCurrentMotor0 = 40,
        [ProtoEnum(Name = @"motor_phase_1_current_motor_0")]
        MotorPhase1CurrentMotor0 = 41,
        [ProtoEnum(Name = @"motor_phase_3_current_motor_0")]
        MotorPhase3CurrentMotor0 = 42,
        [ProtoEnum(Name = @"motor_status_motor_0")]
        MotorStatusMotor0 = 43,
        [ProtoEnum(Name = @"motor_wsk_motor_0_enable")]
        MotorWskMotor0Enable = 44,
        [ProtoEnum(Name = @"motor_motor_protection_motor_0_enable")]
        MotorMotorProtectionMotor0Enable = 45,
        [ProtoEnum(Name = @"motor_mode_motor_1")]
        MotorModeMotor1 = 46,
        [ProtoEnum(Name = @"motor_rated_current_motor_1")]
        MotorRatedCurrentMotor1 = 47,
        [ProtoEnum(Name = @"motor_phase_1_current_motor_1")]
        MotorPhase1CurrentMotor1 = 48,
        [ProtoEnum(Name = @"motor_phase_3_current_motor_1")]
        MotorPhase3CurrentMotor1 = 49,
        [ProtoEnum(Name = @"motor_status_motor_1")]
        MotorStatusMotor1 = 50,
        [ProtoEnum(Name = @"motor_wsk_motor_1_enable")]
        MotorWskMotor1Enable = 51,
        [ProtoEnum(Name = @"motor_motor_protection_motor_1_enable")]
        MotorMotorProtectionMotor1Enable = 52,
        [ProtoEnum(Name = @"motor_osk_enable")]
        MotorOskEnable = 53,
        [ProtoEnum(Name = @"motor_delayed_off_enable")]
        MotorDelayedOffEnable = 54,
        [ProtoEnum(Name = @"motor_delayed_off_time")]
        MotorDelayedOffTime = 55,
        [ProtoEnum(Name = @"motor_force_running_enable")]
        MotorForceRunningEnable = 56,
        [ProtoEnum(Name = @"motor_force_retention_time")]
        MotorForceRetentionTime = 57,
        [ProtoEnum(Name = @"motor_force_running_on_time")]
        MotorForceRunningOnTime = 58,
        [ProtoEnum(Name = @"motor_delayed_on_enable")]
        MotorDelayedOnEnable = 59,
        [ProtoEnum(Name = @"motor_delayed_on_time")]
        MotorDelayedOnTime = 60,
        [ProtoEnum(Name = @"motor_runtime_observer_enable")]
        MotorRuntimeObserverEnable = 61,
        [ProtoEnum(Name = @"motor_runtime_observer_max_cycle")]
        MotorRuntimeObserverMaxCycle = 62,
        [ProtoEnum(Name = @"motor_runtime_observer_timespan")]
        MotorRuntimeObserverTimespan = 63,
        [ProtoEnum(Name = @"motor_runtime_observer_retention")]
        MotorRuntimeObserverRetention = 64,
        [ProtoEnum(Name = @"motor_atex_enable")]
        MotorAtexEnable = 65,
        [ProtoEnum(Name = @"motor_atex_timeout")]
        MotorAtexTimeout = 66,
        [ProtoEnum(Name = @"motor_atex_timeout_lock")]
        MotorAtexTimeoutLock = 67,
        [ProtoEnum(Name = @"level_probe_configuration")]
        LevelProbeConfiguration = 68,
        [ProtoEnum(Name = @"level_active_level")]
        LevelActiveLevel = 69,
        [ProtoEnum(Name = @"level_threshold_0_status")]
        LevelThreshold0Status = 70,
        [ProtoEnum(Name = @"level_threshold_1_status")]
        LevelThreshold1Status = 71,
        [ProtoEnum(Name = @"level_threshold_2_status")]
        LevelThreshold2Status = 72,
        [ProtoEnum(Name = @"level_threshold_3_status")]
        LevelThreshold3Status = 73,
        [ProtoEnum(Name = @"level_levelswitch_0_status")]
        LevelLevelswitch0Status = 74,
        [ProtoEnum(Name = @"level_levelswitch_1_status")]
        LevelLevelswitch1Status = 75,
        [ProtoEnum(Name = @"level_levelswitch_2_status")]
        LevelLevelswitch2Status = 76,
        [ProtoEnum(Name = @"level_levelswitch_3_status")]
        LevelLevelswitch3Status = 77,
        [ProtoEnum(Name = @"level_analog_status")]
        LevelAnalogStatus = 78,
        [ProtoEnum(Name = @"level_analog_active_current")]
        LevelAnalogActiveCurrent = 79,
        [ProtoEnum(Name = @"level_analog_threshold_0_current")]
        LevelAnalogThreshold0Current = 80,
        [ProtoEnum(Name = @"level_analog_threshold_1_current")]
        LevelAnalogThreshold1Current = 81,
        [ProtoEnum(Name = @"level_analog_threshold_2_current")]
        LevelAnalogThreshold2Current = 82,
        [ProtoEnum(Name = @"m2m_operating_relay")]
        M2mOperatingRelay = 83,
        [ProtoEnum(Name = @"m2m_custom_relay_0")]
        M2mCustomRelay0 = 84,
        [ProtoEnum(Name = @"m2m_custom_relay_0_configuration")]
        M2mCustomRelay0Configuration = 85,
        [ProtoEnum(Name = @"m2m_custom_relay_1")]
        M2mCustomRelay1 = 86,
        [ProtoEnum(Name = @"m2m_custom_relay_1_configuration")]
        M2mCustomRelay1Configuration = 87,
        [ProtoEnum(Name = @"m2m_custom_relay_2")]
        M2mCustomRelay2 = 88,
        [ProtoEnum(Name = @"m2m_custom_relay_2_configuration")]
        M2mCustomRelay2Configuration = 89,
        [ProtoEnum(Name = @"m2m_external_off_active")]
        M2mExternalOffActive = 90,
        [ProtoEnum(Name = @"datalink_remote_status")]
        DatalinkRemoteStatus = 91,
        [ProtoEnum(Name = @"datalink_service_status")]
        DatalinkServiceStatus = 92,
        [ProtoEnum(Name = @"datalink_remote_pending_timeout")]
        DatalinkRemotePendingTimeout = 93,
        [ProtoEnum(Name = @"datalink_connection_timeout")]
        DatalinkConnectionTimeout = 94,
        [ProtoEnum(Name = @"datalink_response_timeout")]
        DatalinkResponseTimeout = 95,
        [ProtoEnum(Name = @"hmi_btn_motor_0_manual_in")]
        HmiBtnMotor0ManualIn = 96,
        [ProtoEnum(Name = @"hmi_btn_motor_0_auto_off_in")]
        HmiBtnMotor0AutoOffIn = 97,
        [ProtoEnum(Name = @"hmi_btn_motor_1_manual_in")]
        HmiBtnMotor1ManualIn = 98,
        [ProtoEnum(Name = @"hmi_btn_motor_1_auto_off_in")]
        HmiBtnMotor1AutoOffIn = 99,
        [ProtoEnum(Name = @"hmi_btn_mute_short_in")]
        HmiBtnMuteShortIn = 100,
        [ProtoEnum(Name = @"hmi_btn_mute_long_in")]
        HmiBtnMuteLongIn = 101,
        [ProtoEnum(Name = @"hmi_btn_connection_in")]
        HmiBtnConnectionIn = 102,
        [ProtoEnum(Name = @"hmi_keylock_status")]
        HmiKeylockStatus = 103,
        [ProtoEnum(Name = @"hmi_button_feedback")]
        HmiButtonFeedback = 104,
        [ProtoEnum(Name = @"statistic_system_operating_total")]
        StatisticSystemOperatingTotal = 105,
        [ProtoEnum(Name = @"statistic_motor_operating_total")]
        StatisticMotorOperatingTotal = 106,
        [ProtoEnum(Name = @"statistic_motor_switches_total")]
        StatisticMotorSwitchesTotal = 107,
        [ProtoEnum(Name = @"statistic_motor_operating_motor_0_total")]
        StatisticMotorOperatingMotor0Total = 108,
        [ProtoEnum(Name = @"statistic_motor_operating_motor_0_24h")]
        StatisticMotorOperatingMotor024h = 109,
        [ProtoEnum(Name = @"statistic_motor_operating_motor_0_7d")]
        StatisticMotorOperatingMotor07d = 110,
        [ProtoEnum(Name = @"statistic_motor_operating_motor_0_1m")]
        StatisticMotorOperatingMotor01m = 111,
        [ProtoEnum(Name = @"statistic_motor_switches_motor_0_total")]
        StatisticMotorSwitchesMotor0Total = 112,
        [ProtoEnum(Name = @"statistic_motor_switches_motor_0_24h")]
        StatisticMotorSwitchesMotor024h = 113,
        [ProtoEnum(Name = @"statistic_motor_switches_motor_0_7d")]
        StatisticMotorSwitchesMotor07d = 114,
        [ProtoEnum(Name = @"statistic_motor_switches_motor_0_1m")]
        StatisticMotorSwitchesMotor01m = 115,
        [ProtoEnum(Name = @"statistic_motor_operating_motor_1_total")]
        StatisticMotorOperatingMotor1Total = 116,
        [ProtoEnum(Name = @"statistic_motor_operating_motor_1_24h")]
        StatisticMotorOperatingMotor124h = 117,
        [ProtoEnum(Name = @"statistic_motor_operating_motor_1_7d")]
        StatisticMotorOperatingMotor17d = 118,
        [ProtoEnum(Name = @"statistic_motor_operating_motor_1_1m")]
        StatisticMotorOperatingMotor11m = 119,
        [ProtoEnum(Name = @"statistic_motor_switches_motor_1_total")]
        StatisticMotorSwitchesMotor1Total = 120,
        [ProtoEnum(Name = @"statistic_motor_switches_motor_1_24h")]
        StatisticMotorSwitchesMotor124h = 121,
        [ProtoEnum(Name = @"statistic_motor_switches_motor_1_7d")]
        StatisticMotorSwitchesMotor17d = 122,
        [ProtoEnum(Name = @"statistic_motor_switches_motor_1_1m")]
        StatisticMotorSwitchesMotor11m = 123,
        /// <summary>
        /// From here on the proto names carry a controlUnit_cmd prefix while the C# names keep only
        /// the Cmd part.
        /// </summary>
        [ProtoEnum(Name = @"controlUnit_cmd_system_confirm_alarm")]
        CmdSystemConfirmAlarm = 124,
        [ProtoEnum(Name = @"controlUnit_cmd_system_confirm_maintenance_warning")]
        CmdSystemConfirmMaintenanceWarning = 125,
        [ProtoEnum(Name = @"controlUnit_cmd_m2m_test_alarm_relay")]
        CmdM2mTestAlarmRelay = 126,
        [ProtoEnum(Name = @"controlUnit_cmd_m2m_test_custom_relay_0")]
        CmdM2mTestCustomRelay0 = 127,
        [ProtoEnum(Name = @"controlUnit_cmd_m2m_test_custom_relay_1")]
        CmdM2mTestCustomRelay1 = 128,
        [ProtoEnum(Name = @"controlUnit_cmd_m2m_test_custom_relay_2")]
        CmdM2mTestCustomRelay2 = 129,
        [ProtoEnum(Name = @"controlUnit_cmd_hmi_test_alarm_horn")]
        CmdHmiTestAlarmHorn = 130,
        [ProtoEnum(Name = @"controlUnit_cmd_hmi_test_alarm_buzzer")]
        CmdHmiTestAlarmBuzzer = 131,
        [ProtoEnum(Name = @"controlUnit_cmd_statistic_reset")]
        CmdStatisticReset = 132,
    }

    /// <summary>
    /// Has no ProtoContract attribute and is not serialized; it only names the discriminator values
    /// that IdCase exposes.
    /// </summary>
    public enum ExternalIdOneofCaseEnumContract
    {
        /// <summary>
        /// Discriminator 0: no id field set, the state of a new instance.
        /// </summary>
        None = 0,
        /// <summary>
        /// Values 1 to 3 must stay equal to the ProtoMember numbers of the id fields, because
        /// IdCase casts the discriminator directly.
        /// </summary>
        ControlUnit = 1,
        ModulA = 2,
        VariA = 3,
    }

    /// <summary>
    /// Source of a log entry; the numbers are wire values, with UnknownLogSource as the 0 default.
    /// </summary>
    [ProtoContract(Name = @"logSource_t")]
    public enum ExternalLogSourceEnumContract
    {
        [ProtoEnum(Name = @"unknownLogSource")]
        UnknownLogSource = 0,
        [ProtoEnum(Name = @"noLogSource")]
        NoLogSource = 1,
        [ProtoEnum(Name = @"external")]
        External = 2,
        [ProtoEnum(Name = @"internal")]
        Internal = 3,
    }
}

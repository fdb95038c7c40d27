/*
 * Holds one page of log data as a status code, a total count, a from/to index pair and a list of
 * LogEntry messages, and converts it to and from the Protocol Buffers binary form. Writing goes
 * from WriteTo into InternalWriteTo, and CalculateSize applies the same conditions byte for byte,
 * so a caller can size a buffer before writing. Reading goes from MergeFrom(CodedInputStream) into
 * InternalMergeFrom, which dispatches on each wire tag. Scalar fields at their zero value are
 * neither written nor counted. Unrecognised tags are kept in _unknownFields, so they survive a
 * read-then-write round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

public sealed class LogResponse : pb::IMessage<LogResponse>, pb::IBufferMessage {
  /// <summary>
  /// One parser shared by every caller; its factory makes an empty LogResponse, which parsing then
  /// fills.
  /// </summary>
  private static readonly pb::MessageParser<LogResponse> _parser = new pb::MessageParser<LogResponse>(() => new LogResponse());
  /// <summary>
  /// Stays null until an unrecognised field is read or merged, so every use below either checks for
  /// null or goes through UnknownFieldSet helpers.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<LogResponse> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 2 picks this message from the message types of the log descriptor file, so it has to
    // match this message's position in that file.
    get { return global::LogReflection.Descriptor.MessageTypes[2]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LogResponse() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LogResponse(LogResponse other) : this() {
    // Scalars are copied by value. The log list and the unknown fields get new containers, so
    // adding or removing entries on the copy does not change the source's collections.
    responseCode_ = other.responseCode_;
    totalLogCount_ = other.totalLogCount_;
    fromLogIndex_ = other.fromLogIndex_;
    toLogIndex_ = other.toLogIndex_;
    logs_ = other.logs_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LogResponse Clone() {
    return new LogResponse(this);
  }

  /// <summary>Field number for the "response_code" field.</summary>
  public const int ResponseCodeFieldNumber = 1;
  /// <summary>
  /// Starts as Ok, the enum's 0 value, so a response with no status field on the wire reads as Ok.
  /// </summary>
  private LogResponse.Types.ResponseCode responseCode_;
  /// <summary>
  /// если лог не найден NO_LOGS
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LogResponse.Types.ResponseCode ResponseCode {
    get { return responseCode_; }
    set {
      responseCode_ = value;
    }
  }

  /// <summary>Field number for the "total_log_count" field.</summary>
  public const int TotalLogCountFieldNumber = 2;
  /// <summary>
  /// Unsigned 32-bit, and 0 doubles as "absent", because InternalWriteTo skips zero and reading
  /// sets nothing.
  /// </summary>
  private uint totalLogCount_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint TotalLogCount {
    get { return totalLogCount_; }
    set {
      totalLogCount_ = value;
    }
  }

  /// <summary>Field number for the "from_log_index" field.</summary>
  public const int FromLogIndexFieldNumber = 3;
  private uint fromLogIndex_;
  /// <summary>
  /// индексы от какого и до какого исходной записи сервер отправил обратно записей
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint FromLogIndex {
    get { return fromLogIndex_; }
    set {
      fromLogIndex_ = value;
    }
  }

  /// <summary>Field number for the "to_log_index" field.</summary>
  public const int ToLogIndexFieldNumber = 4;
  private uint toLogIndex_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public uint ToLogIndex {
    get { return toLogIndex_; }
    set {
      toLogIndex_ = value;
    }
  }

  /// <summary>Field number for the "logs" field.</summary>
  public const int LogsFieldNumber = 5;
  /// <summary>
  /// Tag 42 is (5 &lt;&lt; 3) | 2, that is field 5 with the length-delimited wire type that each
  /// embedded LogEntry uses.
  /// </summary>
  private static readonly pb::FieldCodec<global::LogEntry> _repeated_logs_codec
      = pb::FieldCodec.ForMessage(42, global::LogEntry.Parser);
  /// <summary>
  /// Readonly and created here, so Logs is never null; callers change the list through the returned
  /// object instead of replacing it.
  /// </summary>
  private readonly pbc::RepeatedField<global::LogEntry> logs_ = new pbc::RepeatedField<global::LogEntry>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public pbc::RepeatedField<global::LogEntry> Logs {
    get { return logs_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as LogResponse);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(LogResponse other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Fields are compared in declaration order and the first difference returns false; the log
    // lists must match in count and in each element.
    if (ResponseCode != other.ResponseCode) return false;
    if (TotalLogCount != other.TotalLogCount) return false;
    if (FromLogIndex != other.FromLogIndex) return false;
    if (ToLogIndex != other.ToLogIndex) return false;
    if(!logs_.Equals(other.logs_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Seeded with 1 and combined by XOR. A field at its default adds nothing, so two messages that
    // are equal under Equals get the same hash.
    int hash = 1;
    if (ResponseCode != LogResponse.Types.ResponseCode.Ok) hash ^= ResponseCode.GetHashCode();
    if (TotalLogCount != 0) hash ^= TotalLogCount.GetHashCode();
    if (FromLogIndex != 0) hash ^= FromLogIndex.GetHashCode();
    if (ToLogIndex != 0) hash ^= ToLogIndex.GetHashCode();
    hash ^= logs_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Produces JSON text of the current values for logging and debugging.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag byte packs the field number and the wire type: 8, 16, 24 and 32 are fields 1 to 4
    // as varints. The skip conditions here must stay identical to CalculateSize, or the
    // precomputed size will not match the bytes written.
    if (ResponseCode != LogResponse.Types.ResponseCode.Ok) {
      output.WriteRawTag(8);
      output.WriteEnum((int) ResponseCode);
    }
    if (TotalLogCount != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(TotalLogCount);
    }
    if (FromLogIndex != 0) {
      output.WriteRawTag(24);
      output.WriteUInt32(FromLogIndex);
    }
    if (ToLogIndex != 0) {
      output.WriteRawTag(32);
      output.WriteUInt32(ToLogIndex);
    }
    // Writes one tag-42 record per entry; an empty list writes nothing.
    logs_.WriteTo(ref output, _repeated_logs_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Each present scalar costs one tag byte plus its varint length. For example, TotalLogCount
    // 300 takes 1 + 2 = 3 bytes, while 100 takes 1 + 1 = 2.
    int size = 0;
    if (ResponseCode != LogResponse.Types.ResponseCode.Ok) {
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ResponseCode);
    }
    if (TotalLogCount != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(TotalLogCount);
    }
    if (FromLogIndex != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(FromLogIndex);
    }
    if (ToLogIndex != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ToLogIndex);
    }
    size += logs_.CalculateSize(_repeated_logs_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(LogResponse other) {
    // A null source leaves this message unchanged.
    if (other == null) {
      return;
    }
    // Only non-default source values overwrite. Merging a source whose FromLogIndex is 0 keeps
    // this message's FromLogIndex, so a merge can never reset a field back to zero.
    if (other.ResponseCode != LogResponse.Types.ResponseCode.Ok) {
      ResponseCode = other.ResponseCode;
    }
    if (other.TotalLogCount != 0) {
      TotalLogCount = other.TotalLogCount;
    }
    if (other.FromLogIndex != 0) {
      FromLogIndex = other.FromLogIndex;
    }
    if (other.ToLogIndex != 0) {
      ToLogIndex = other.ToLogIndex;
    }
    // Entries are appended, not replaced: merging a 3-entry response into a 2-entry one leaves 5
    // entries.
    logs_.Add(other.logs_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the current message, which ends the loop. A scalar that
    // appears twice in the input keeps the later value.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any tag not listed below is stored instead of rejected, including a known field number
          // sent with a different wire type, since the tag includes the wire type.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // The int is cast without a range check, so ResponseCode can end up holding a number
          // that has no named member.
          ResponseCode = (global::LogResponse.Types.ResponseCode) input.ReadEnum();
          break;
        }
        case 16: {
          TotalLogCount = input.ReadUInt32();
          break;
        }
        case 24: {
          FromLogIndex = input.ReadUInt32();
          break;
        }
        case 32: {
          ToLogIndex = input.ReadUInt32();
          break;
        }
        case 42: {
          // Each tag-42 record adds one LogEntry, so entries build up in the order they arrive.
          logs_.AddEntriesFrom(ref input, _repeated_logs_codec);
          break;
        }
      }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the LogResponse message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    /// <summary>
    /// Ok is 0, the wire default, so a new or empty response reports Ok until another code is set.
    /// </summary>
    public enum ResponseCode {
      [pbr::OriginalName("OK")] Ok = 0,
      [pbr::OriginalName("NO_LOGS")] NoLogs = 1,
      [pbr::OriginalName("OUT_OF_BOUNDS")] OutOfBounds = 2,
      [pbr::OriginalName("INTERNAL_ERROR")] InternalError = 3,
    }

  }
  #endregion

}

#endregion Designer generated code

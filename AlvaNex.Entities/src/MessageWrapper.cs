/*
 * Defines an envelope message that carries at most one of five payloads (GetRecord, SetRecord,
 * RecordResponse, LogRequest or LogResponse) in a single oneof named Message, together with the
 * descriptor that registers it. MessageWrapperReflection builds that descriptor once from
 * serialized bytes and the descriptors of the four files it depends on, and
 * MessageWrapper.Descriptor reads from it. Inside MessageWrapper, message_ holds the payload
 * object and messageCase_ records which payload it is. Every property, equality, hash, size, write
 * and merge path branches on messageCase_. Setting a payload replaces whatever was held before,
 * and a receiver reads MessageCase to learn which property is non-null.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

/// <summary>Holder for reflection information generated from MessageWrapper.proto</summary>
public static class MessageWrapperReflection {
  #region Descriptor
  /// <summary>
  /// Returns the value that the static constructor stored; the runtime runs that constructor before
  /// the first access to this class.
  /// </summary>
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Runs once per application domain. Reading the four dependency Descriptor properties runs their
  /// own static initialisation first, so they are ready before this descriptor is linked to them.
  /// </summary>
  static MessageWrapperReflection() {
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChRNZXNzYWdlV3JhcHBlci5wcm90bxoPR2V0UmVjb3JkLnByb3RvGglMb2cu",
          "cHJvdG8aFFJlY29yZFJlc3BvbnNlLnByb3RvGg9TZXRSZWNvcmQucHJvdG8i",
          "0AEKDk1lc3NhZ2VXcmFwcGVyEh8KCWdldFJlY29yZBgBIAEoCzIKLkdldFJl",
          "Y29yZEgAEh8KCXNldFJlY29yZBgCIAEoCzIKLlNldFJlY29yZEgAEikKDnJl",
          "Y29yZFJlc3BvbnNlGAMgASgLMg8uUmVjb3JkUmVzcG9uc2VIABIhCgpsb2dS",
          "ZXF1ZXN0GAQgASgLMgsuTG9nUmVxdWVzdEgAEiMKC2xvZ1Jlc3BvbnNlGAUg",
          "ASgLMgwuTG9nUmVzcG9uc2VIAEIJCgdtZXNzYWdlYgZwcm90bzM="));
    // Registers MessageWrapper with its parser, its five payload properties listed in field-number
    // order and its single oneof property, so reflection-based code such as JsonFormatter can
    // reach the fields by name.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::GetRecordReflection.Descriptor, global::LogReflection.Descriptor, global::RecordResponseReflection.Descriptor, global::SetRecordReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::MessageWrapper), global::MessageWrapper.Parser, new[]{ "GetRecord", "SetRecord", "RecordResponse", "LogRequest", "LogResponse" }, new[]{ "Message" }, null, null, null)
        }));
  }
  #endregion

}
#region Messages
public sealed class MessageWrapper : pb::IMessage<MessageWrapper>, pb::IBufferMessage {
  /// <summary>
  /// Shared parser whose factory yields an empty wrapper with MessageCase None.
  /// </summary>
  private static readonly pb::MessageParser<MessageWrapper> _parser = new pb::MessageParser<MessageWrapper>(() => new MessageWrapper());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<MessageWrapper> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Index 0: the wrapper is the first message type in its own descriptor file.
    get { return global::MessageWrapperReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public MessageWrapper() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public MessageWrapper(MessageWrapper other) : this() {
    // Only the active payload is cloned. When the case is None, nothing is copied and the new
    // wrapper stays empty apart from unknown fields.
    switch (other.MessageCase) {
      case MessageOneofCase.GetRecord:
        GetRecord = other.GetRecord.Clone();
        break;
      case MessageOneofCase.SetRecord:
        SetRecord = other.SetRecord.Clone();
        break;
      case MessageOneofCase.RecordResponse:
        RecordResponse = other.RecordResponse.Clone();
        break;
      case MessageOneofCase.LogRequest:
        LogRequest = other.LogRequest.Clone();
        break;
      case MessageOneofCase.LogResponse:
        LogResponse = other.LogResponse.Clone();
        break;
    }

    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public MessageWrapper Clone() {
    return new MessageWrapper(this);
  }

  /// <summary>Field number for the "getRecord" field.</summary>
  public const int GetRecordFieldNumber = 1;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::GetRecord GetRecord {
    // The case check guards the cast, so reading a property that is not the active payload returns
    // null instead of throwing.
    get { return messageCase_ == MessageOneofCase.GetRecord ? (global::GetRecord) message_ : null; }
    set {
      // Assigning null clears the whole oneof to None, even when a different payload was active.
      // Assigning a value drops any other payload.
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.GetRecord;
    }
  }

  /// <summary>Field number for the "setRecord" field.</summary>
  public const int SetRecordFieldNumber = 2;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::SetRecord SetRecord {
    get { return messageCase_ == MessageOneofCase.SetRecord ? (global::SetRecord) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.SetRecord;
    }
  }

  /// <summary>Field number for the "recordResponse" field.</summary>
  public const int RecordResponseFieldNumber = 3;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::RecordResponse RecordResponse {
    get { return messageCase_ == MessageOneofCase.RecordResponse ? (global::RecordResponse) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.RecordResponse;
    }
  }

  /// <summary>Field number for the "logRequest" field.</summary>
  public const int LogRequestFieldNumber = 4;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::LogRequest LogRequest {
    get { return messageCase_ == MessageOneofCase.LogRequest ? (global::LogRequest) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.LogRequest;
    }
  }

  /// <summary>Field number for the "logResponse" field.</summary>
  public const int LogResponseFieldNumber = 5;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::LogResponse LogResponse {
    get { return messageCase_ == MessageOneofCase.LogResponse ? (global::LogResponse) message_ : null; }
    set {
      message_ = value;
      messageCase_ = value == null ? MessageOneofCase.None : MessageOneofCase.LogResponse;
    }
  }

  /// <summary>
  /// Typed as object so it can hold any of the five payload types. Every setter changes it together
  /// with messageCase_, and the getters cast it according to that case, so the two fields must
  /// always change as a pair.
  /// </summary>
  private object message_;
  /// <summary>Enum of possible cases for the "message" oneof.</summary>
  public enum MessageOneofCase {
    None = 0,
    GetRecord = 1,
    SetRecord = 2,
    RecordResponse = 3,
    LogRequest = 4,
    LogResponse = 5,
  }
  /// <summary>
  /// None means no payload. Each other case's number equals its field number; for example,
  /// LogResponse is case 5 and field 5.
  /// </summary>
  private MessageOneofCase messageCase_ = MessageOneofCase.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public MessageOneofCase MessageCase {
    get { return messageCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearMessage() {
    // Resets both fields together, so the case never points at a missing object.
    messageCase_ = MessageOneofCase.None;
    message_ = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as MessageWrapper);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(MessageWrapper other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Inactive payload properties return null on both sides, so only the active payloads are
    // compared with their own Equals. A wrapper holding GetRecord fails against one holding
    // SetRecord, because one side of each check is null.
    if (!object.Equals(GetRecord, other.GetRecord)) return false;
    if (!object.Equals(SetRecord, other.SetRecord)) return false;
    if (!object.Equals(RecordResponse, other.RecordResponse)) return false;
    if (!object.Equals(LogRequest, other.LogRequest)) return false;
    if (!object.Equals(LogResponse, other.LogResponse)) return false;
    if (MessageCase != other.MessageCase) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Only the active payload's hash is mixed in, and then the case number is XORed in. An empty
    // wrapper with no unknown fields hashes to 1 ^ 0 = 1.
    if (messageCase_ == MessageOneofCase.GetRecord) hash ^= GetRecord.GetHashCode();
    if (messageCase_ == MessageOneofCase.SetRecord) hash ^= SetRecord.GetHashCode();
    if (messageCase_ == MessageOneofCase.RecordResponse) hash ^= RecordResponse.GetHashCode();
    if (messageCase_ == MessageOneofCase.LogRequest) hash ^= LogRequest.GetHashCode();
    if (messageCase_ == MessageOneofCase.LogResponse) hash ^= LogResponse.GetHashCode();
    hash ^= (int) messageCase_;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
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
    // Embedded messages use tag (field << 3) | 2, which gives 10, 18, 26, 34 and 42 for fields 1
    // to 5. At most one branch runs, because messageCase_ holds a single value. WriteMessage puts
    // the payload's length before its bytes.
    if (messageCase_ == MessageOneofCase.GetRecord) {
      output.WriteRawTag(10);
      output.WriteMessage(GetRecord);
    }
    if (messageCase_ == MessageOneofCase.SetRecord) {
      output.WriteRawTag(18);
      output.WriteMessage(SetRecord);
    }
    if (messageCase_ == MessageOneofCase.RecordResponse) {
      output.WriteRawTag(26);
      output.WriteMessage(RecordResponse);
    }
    if (messageCase_ == MessageOneofCase.LogRequest) {
      output.WriteRawTag(34);
      output.WriteMessage(LogRequest);
    }
    if (messageCase_ == MessageOneofCase.LogResponse) {
      output.WriteRawTag(42);
      output.WriteMessage(LogResponse);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    // Must agree with InternalWriteTo: one tag byte plus the length prefix and body that
    // ComputeMessageSize returns. An empty wrapper with no unknown fields has size 0.
    if (messageCase_ == MessageOneofCase.GetRecord) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetRecord);
    }
    if (messageCase_ == MessageOneofCase.SetRecord) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(SetRecord);
    }
    if (messageCase_ == MessageOneofCase.RecordResponse) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(RecordResponse);
    }
    if (messageCase_ == MessageOneofCase.LogRequest) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(LogRequest);
    }
    if (messageCase_ == MessageOneofCase.LogResponse) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(LogResponse);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(MessageWrapper other) {
    if (other == null) {
      return;
    }
    // Only the source's active payload is merged. If this wrapper holds a different case, the
    // getter returns null and a fresh payload replaces the current one. For example, merging a
    // source holding LogResponse into a wrapper holding GetRecord leaves only a LogResponse.
    switch (other.MessageCase) {
      case MessageOneofCase.GetRecord:
        if (GetRecord == null) {
          GetRecord = new global::GetRecord();
        }
        GetRecord.MergeFrom(other.GetRecord);
        break;
      case MessageOneofCase.SetRecord:
        if (SetRecord == null) {
          SetRecord = new global::SetRecord();
        }
        SetRecord.MergeFrom(other.SetRecord);
        break;
      case MessageOneofCase.RecordResponse:
        if (RecordResponse == null) {
          RecordResponse = new global::RecordResponse();
        }
        RecordResponse.MergeFrom(other.RecordResponse);
        break;
      case MessageOneofCase.LogRequest:
        if (LogRequest == null) {
          LogRequest = new global::LogRequest();
        }
        LogRequest.MergeFrom(other.LogRequest);
        break;
      // When both wrappers hold LogResponse, the payloads merge under LogResponse.MergeFrom rules,
      // so the source's log entries are appended.
      case MessageOneofCase.LogResponse:
        if (LogResponse == null) {
          LogResponse = new global::LogResponse();
        }
        LogResponse.MergeFrom(other.LogResponse);
        break;
    }

    // The source's unknown fields are combined with this wrapper's own, whichever payload case was
    // merged, and also when the source is empty.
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
    // Loops until ReadTag returns 0 at the end of this message's input.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Unrecognised tags are kept here, so InternalWriteTo writes them back out.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // The new object first takes the current payload when the same case is already active,
          // and then the wire bytes are read on top. A field that appears twice therefore merges,
          // while a different payload field that appears later replaces the earlier one through
          // the setter.
          global::GetRecord subBuilder = new global::GetRecord();
          if (messageCase_ == MessageOneofCase.GetRecord) {
            subBuilder.MergeFrom(GetRecord);
          }
          input.ReadMessage(subBuilder);
          GetRecord = subBuilder;
          break;
        }
        case 18: {
          global::SetRecord subBuilder = new global::SetRecord();
          if (messageCase_ == MessageOneofCase.SetRecord) {
            subBuilder.MergeFrom(SetRecord);
          }
          input.ReadMessage(subBuilder);
          SetRecord = subBuilder;
          break;
        }
        case 26: {
          global::RecordResponse subBuilder = new global::RecordResponse();
          if (messageCase_ == MessageOneofCase.RecordResponse) {
            subBuilder.MergeFrom(RecordResponse);
          }
          input.ReadMessage(subBuilder);
          RecordResponse = subBuilder;
          break;
        }
        case 34: {
          global::LogRequest subBuilder = new global::LogRequest();
          if (messageCase_ == MessageOneofCase.LogRequest) {
            subBuilder.MergeFrom(LogRequest);
          }
          input.ReadMessage(subBuilder);
          LogRequest = subBuilder;
          break;
        }
        case 42: {
          // Same pattern as field 1. An existing LogResponse is merged into the new one before
          // reading, so repeated tag-42 records add their log entries together.
          global::LogResponse subBuilder = new global::LogResponse();
          if (messageCase_ == MessageOneofCase.LogResponse) {
            subBuilder.MergeFrom(LogResponse);
          }
          input.ReadMessage(subBuilder);
          LogResponse = subBuilder;
          break;
        }
      }
    }
  }

}

#endregion


#endregion Designer generated code

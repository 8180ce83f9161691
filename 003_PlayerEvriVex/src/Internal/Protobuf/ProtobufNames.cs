// The protobuf runtime (namespace PlayerIO.Protobuf) under the names the identifier114 pieces of the channel use.
global using identifier1044 = global::PlayerIO.Protobuf.IMessage;
global using identifier1070 = global::PlayerIO.Protobuf.IOutputStream;
global using identifier1068 = global::PlayerIO.Protobuf.IInputStream;
global using identifier1069 = global::PlayerIO.Protobuf.WireFormat;
global using identifier1048 = global::PlayerIO.Protobuf.WireFormat.WireType;
global using identifier1063 = global::PlayerIO.Protobuf.InvalidProtocolBufferException;

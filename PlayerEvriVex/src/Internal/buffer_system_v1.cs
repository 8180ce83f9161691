/*
 * Wraps a set of remote operations as paired methods on Service, and defines protobuf messages for
 * a client authentication context and an authentication reply. Each operation builds an input
 * object from its arguments and passes it, with a fixed integer code, to the generic Call. The
 * blocking overload returns the output or one field of it, while the callback overload wraps
 * onSuccess so it receives that same value. GetError turns a serialized error stream into a typed
 * exception. Each message class writes only set fields, reads fields by number and caches its
 * computed size against a caller-supplied token object.
 */
using System;
using System.Collections.Generic;
namespace PlayerEvriVex.Internal {
public abstract partial class Service {
/// <summary>
/// Blocking form: Call's result is returned whole, so the caller sees every JoinClusterOutput
/// field. The callback overload below repeats code 504 and all fourteen field assignments by hand
/// rather than sharing a helper, so a change to one must be copied to the other or the two forms
/// send different requests.
/// </summary>
public JoinClusterOutput JoinCluster ( string clusterAccessKey, bool isDevelopmentServer, List < int > ports, string machineName, string version, string machineId, string os, string cpu, uint cpuCores, uint cpuLogicalCores, uint cpuAddressWidth, uint cpuMaxClockSpeed, uint ramMegabytes, uint ramSpeed ) {
var rs = Call < JoinClusterInput, JoinClusterOutput, PlayerIOError > ( 504, new JoinClusterInput () { ClusterAccessKey = clusterAccessKey, IsDevelopmentServer = isDevelopmentServer, Ports = ports, MachineName = machineName, Version = version, MachineId = machineId, Os = os, Cpu = cpu, CpuCores = cpuCores, CpuLogicalCores = cpuLogicalCores, CpuAddressWidth = cpuAddressWidth, CpuMaxClockSpeed = cpuMaxClockSpeed, RamMegabytes = ramMegabytes, RamSpeed = ramSpeed } );
return rs;
}
/// <summary>
/// The cast on null is needed because a bare null and an anonymous method have no common type in a
/// conditional expression. A null onSuccess therefore reaches Call as a typed null instead of a
/// wrapper, and onError is passed through unchanged.
/// </summary>
public void JoinCluster ( string clusterAccessKey, bool isDevelopmentServer, List < int > ports, string machineName, string version, string machineId, string os, string cpu, uint cpuCores, uint cpuLogicalCores, uint cpuAddressWidth, uint cpuMaxClockSpeed, uint ramMegabytes, uint ramSpeed, Callback < JoinClusterOutput > onSuccess, Callback < PlayerIOError > onError ) {
Call < JoinClusterInput, JoinClusterOutput, PlayerIOError > ( 504, new JoinClusterInput () { ClusterAccessKey = clusterAccessKey, IsDevelopmentServer = isDevelopmentServer, Ports = ports, MachineName = machineName, Version = version, MachineId = machineId, Os = os, Cpu = cpu, CpuCores = cpuCores, CpuLogicalCores = cpuLogicalCores, CpuAddressWidth = cpuAddressWidth, CpuMaxClockSpeed = cpuMaxClockSpeed, RamMegabytes = ramMegabytes, RamSpeed = ramSpeed }, onSuccess == null ? (Callback < JoinClusterOutput >) null : delegate ( JoinClusterOutput rs ) { onSuccess ( rs ); }, onError );
}
/// <summary>
/// Packs seventeen values into ServerHeartbeatInput under code 510 and returns the full reply. Each
/// argument maps to the property of the matching name, including the spelling AvaliableMemory,
/// which must match the input class member.
/// </summary>
public ServerHeartbeatOutput ServerHeartbeat ( string serverId, int appDomains, int serverTypes, int machineCPU, int processCPU, int memoryUsage, int avaliableMemory, int freeMemory, List < RunningRoom > runningRooms, List < UsedResource > usedResources, uint aPIRequests, uint aPIRequestsError, uint aPIRequestsFailed, uint aPIRequestsExecuting, uint aPIRequestsQueued, uint aPIRequestsTime, long serverUnixTimeUtc ) {
var rs = Call < ServerHeartbeatInput, ServerHeartbeatOutput, PlayerIOError > ( 510, new ServerHeartbeatInput () { ServerId = serverId, AppDomains = appDomains, ServerTypes = serverTypes, MachineCPU = machineCPU, ProcessCPU = processCPU, MemoryUsage = memoryUsage, AvaliableMemory = avaliableMemory, FreeMemory = freeMemory, RunningRooms = runningRooms, UsedResources = usedResources, APIRequests = aPIRequests, APIRequestsError = aPIRequestsError, APIRequestsFailed = aPIRequestsFailed, APIRequestsExecuting = aPIRequestsExecuting, APIRequestsQueued = aPIRequestsQueued, APIRequestsTime = aPIRequestsTime, ServerUnixTimeUtc = serverUnixTimeUtc } );
return rs;
}
/// <summary>
/// Callback twin of the heartbeat above; its argument list and field assignments are written out
/// separately, so both must be kept in step.
/// </summary>
public void ServerHeartbeat ( string serverId, int appDomains, int serverTypes, int machineCPU, int processCPU, int memoryUsage, int avaliableMemory, int freeMemory, List < RunningRoom > runningRooms, List < UsedResource > usedResources, uint aPIRequests, uint aPIRequestsError, uint aPIRequestsFailed, uint aPIRequestsExecuting, uint aPIRequestsQueued, uint aPIRequestsTime, long serverUnixTimeUtc, Callback < ServerHeartbeatOutput > onSuccess, Callback < PlayerIOError > onError ) {
Call < ServerHeartbeatInput, ServerHeartbeatOutput, PlayerIOError > ( 510, new ServerHeartbeatInput () { ServerId = serverId, AppDomains = appDomains, ServerTypes = serverTypes, MachineCPU = machineCPU, ProcessCPU = processCPU, MemoryUsage = memoryUsage, AvaliableMemory = avaliableMemory, FreeMemory = freeMemory, RunningRooms = runningRooms, UsedResources = usedResources, APIRequests = aPIRequests, APIRequestsError = aPIRequestsError, APIRequestsFailed = aPIRequestsFailed, APIRequestsExecuting = aPIRequestsExecuting, APIRequestsQueued = aPIRequestsQueued, APIRequestsTime = aPIRequestsTime, ServerUnixTimeUtc = serverUnixTimeUtc }, onSuccess == null ? (Callback < ServerHeartbeatOutput >) null : delegate ( ServerHeartbeatOutput rs ) { onSuccess ( rs ); }, onError );
}
/// <summary>
/// Returns only the Urls list from the reply and discards any other output fields; the callback
/// overload below unwraps the same member before invoking onSuccess.
/// </summary>
public List < string > GetGameAssemblyUrl ( string clusterAccessKey, string gameCodeId, string machineId ) {
var rs = Call < GetGameAssemblyUrlInput, GetGameAssemblyUrlOutput, PlayerIOError > ( 513, new GetGameAssemblyUrlInput () { ClusterAccessKey = clusterAccessKey, GameCodeId = gameCodeId, MachineId = machineId } );
return rs.Urls;
}
public void GetGameAssemblyUrl ( string clusterAccessKey, string gameCodeId, string machineId, Callback < List < string > > onSuccess, Callback < PlayerIOError > onError ) {
Call < GetGameAssemblyUrlInput, GetGameAssemblyUrlOutput, PlayerIOError > ( 513, new GetGameAssemblyUrlInput () { ClusterAccessKey = clusterAccessKey, GameCodeId = gameCodeId, MachineId = machineId }, onSuccess == null ? (Callback < GetGameAssemblyUrlOutput >) null : delegate ( GetGameAssemblyUrlOutput rs ) { onSuccess ( rs.Urls ); }, onError );
}
/// <summary>
/// Sends username and password as plain input fields under code 524 and returns the reply object as
/// it comes back from Call.
/// </summary>
public DevServerLoginOutput DevServerLogin ( string username, string password ) {
var rs = Call < DevServerLoginInput, DevServerLoginOutput, PlayerIOError > ( 524, new DevServerLoginInput () { Username = username, Password = password } );
return rs;
}
public void DevServerLogin ( string username, string password, Callback < DevServerLoginOutput > onSuccess, Callback < PlayerIOError > onError ) {
Call < DevServerLoginInput, DevServerLoginOutput, PlayerIOError > ( 524, new DevServerLoginInput () { Username = username, Password = password }, onSuccess == null ? (Callback < DevServerLoginOutput >) null : delegate ( DevServerLoginOutput rs ) { onSuccess ( rs ); }, onError );
}
/// <summary>
/// Sends an empty input under code 533 and yields just ServerGuid, so the caller gets a string
/// rather than the output object.
/// </summary>
public string WebserviceOnlineTest () {
var rs = Call < WebserviceOnlineTestInput, WebserviceOnlineTestOutput, PlayerIOError > ( 533, new WebserviceOnlineTestInput () );
return rs.ServerGuid;
}
public void WebserviceOnlineTest ( Callback < string > onSuccess, Callback < PlayerIOError > onError ) {
Call < WebserviceOnlineTestInput, WebserviceOnlineTestOutput, PlayerIOError > ( 533, new WebserviceOnlineTestInput (), onSuccess == null ? (Callback < WebserviceOnlineTestOutput >) null : delegate ( WebserviceOnlineTestOutput rs ) { onSuccess ( rs.ServerGuid ); }, onError );
}
/// <summary>
/// Takes only a machine id and returns the Ports list from the reply, not the reply itself.
/// </summary>
public List < int > GetServerInfo ( string machineId ) {
var rs = Call < GetServerInfoInput, GetServerInfoOutput, PlayerIOError > ( 540, new GetServerInfoInput () { MachineId = machineId } );
return rs.Ports;
}
public void GetServerInfo ( string machineId, Callback < List < int > > onSuccess, Callback < PlayerIOError > onError ) {
Call < GetServerInfoInput, GetServerInfoOutput, PlayerIOError > ( 540, new GetServerInfoInput () { MachineId = machineId }, onSuccess == null ? (Callback < GetServerInfoOutput >) null : delegate ( GetServerInfoOutput rs ) { onSuccess ( rs.Ports ); }, onError );
}
/// <summary>
/// Empty request under code 601; the whole SocialRefreshOutput is returned.
/// </summary>
public SocialRefreshOutput SocialRefresh () {
var rs = Call < SocialRefreshInput, SocialRefreshOutput, PlayerIOError > ( 601, new SocialRefreshInput () );
return rs;
}
public void SocialRefresh ( Callback < SocialRefreshOutput > onSuccess, Callback < PlayerIOError > onError ) {
Call < SocialRefreshInput, SocialRefreshOutput, PlayerIOError > ( 601, new SocialRefreshInput (), onSuccess == null ? (Callback < SocialRefreshOutput >) null : delegate ( SocialRefreshOutput rs ) { onSuccess ( rs ); }, onError );
}
/// <summary>
/// Puts the caller's userIds list object itself into the input and returns the Profiles list from
/// the reply.
/// </summary>
public List < SocialProfile > SocialLoadProfiles ( List < string > userIds ) {
var rs = Call < SocialLoadProfilesInput, SocialLoadProfilesOutput, PlayerIOError > ( 604, new SocialLoadProfilesInput () { UserIds = userIds } );
return rs.Profiles;
}
public void SocialLoadProfiles ( List < string > userIds, Callback < List < SocialProfile > > onSuccess, Callback < PlayerIOError > onError ) {
Call < SocialLoadProfilesInput, SocialLoadProfilesOutput, PlayerIOError > ( 604, new SocialLoadProfilesInput () { UserIds = userIds }, onSuccess == null ? (Callback < SocialLoadProfilesOutput >) null : delegate ( SocialLoadProfilesOutput rs ) { onSuccess ( rs.Profiles ); }, onError );
}
/// <summary>
/// Reads and writes the dh field with no checks; being internal virtual, a subclass can replace
/// both accessors.
/// </summary>
internal virtual string BaseUrl {
get { return dh; }
set { dh = value; }
}
/// <summary>
/// Chooses a decoder by exact type equality on E: PlayerIOError reads an ErrorSerializable,
/// PlayerIORegistrationError reads a RegisterErrorSerializable with per-field messages, and any
/// other E reaches the last branch. A subclass of either error type does not match its branch,
/// because typeof comparison ignores inheritance.
/// </summary>
public static E GetError < E >( System.IO.Stream errorStream )
where E : Exception {
if (typeof ( E ) == typeof ( PlayerIOError )) {
var data = ProtoBufConvert.Deserialize < ErrorSerializable > ( errorStream );
// The int error code is cast straight to the ErrorCode enum; C# allows this for any int, so a
// number with no named member still yields a value instead of failing.
return new PlayerIOError ( (ErrorCode) data.ErrorCode, data.Message ) as E;
} else if (typeof ( E ) == typeof ( PlayerIORegistrationError )) {
var data = ProtoBufConvert.Deserialize < RegisterErrorSerializable > ( errorStream );
return new PlayerIORegistrationError ( (ErrorCode) data.ErrorCode, data.Message, data.EmailError, data.NameError, data.PasswordError, data.PictureError ) as E;
} else {
return new Exception ( "Unexpected error type: " + typeof ( E ) ) as E;
}
}
/// <summary>
/// Protobuf message with fields numbered 1 to 8: six optional strings, a repeated string list at 6
/// and a repeated KeyValue list at 8.
/// </summary>
public class ClientAuthContext: IProtoBuf {
/// <summary>
/// cachedSizeId and cachedSize hold the token and result of the last CalculateSize call; they start
/// as null and zero.
/// </summary>
object cachedSizeId;
int cachedSize;
string gameId;
string connectionId;
string userId;
string auth;
string partnerId;
List < string > playerInsightSegments;
string clientAPI;
List < KeyValue > clientInfo;
public string GameId { get { return gameId; } set { gameId = value; } }
public string ConnectionId { get { return connectionId; } set { connectionId = value; } }
public string UserId { get { return userId; } set { userId = value; } }
public string Auth { get { return auth; } set { auth = value; } }
public string PartnerId { get { return partnerId; } set { partnerId = value; } }
public List < string > PlayerInsightSegments { get { return playerInsightSegments; } set { playerInsightSegments = value; } }
public string ClientAPI { get { return clientAPI; } set { clientAPI = value; } }
public List < KeyValue > ClientInfo { get { return clientInfo; } set { clientInfo = value; } }
/// <summary>
/// Writes fields in ascending number order and skips any that are null, so an unset field is absent
/// on the wire rather than encoded as an empty string. For field 1 the tag byte is (1 &lt;&lt; 3) |
/// 2 = 10: the field number shifted left three bits, combined with the length-delimited wire type.
/// </summary>
public void Serialize ( ProtoBufWriter writer, object sizeCacheId ) {
if ( GameId != null ){
writer.WriteTag ( 1, WireFormat.LengthDelimited );
writer.WriteString ( gameId );
}
if ( ConnectionId != null ){
writer.WriteTag ( 2, WireFormat.LengthDelimited );
writer.WriteString ( connectionId );
}
if ( UserId != null ){
writer.WriteTag ( 3, WireFormat.LengthDelimited );
writer.WriteString ( userId );
}
if ( Auth != null ){
writer.WriteTag ( 4, WireFormat.LengthDelimited );
writer.WriteString ( auth );
}
if ( PartnerId != null ){
writer.WriteTag ( 5, WireFormat.LengthDelimited );
writer.WriteString ( partnerId );
}
// A repeated field is written as one tag and value per element. Null elements are dropped, so a
// list of three with one null yields two field-6 entries and reads back as two items.
if ( PlayerInsightSegments != null ) {
foreach ( var a in PlayerInsightSegments ) {
if ( a != null ) {
writer.WriteTag ( 6, WireFormat.LengthDelimited );
writer.WriteString ( a );
}
}
}
if ( ClientAPI != null ){
writer.WriteTag ( 7, WireFormat.LengthDelimited );
writer.WriteString ( clientAPI );
}
if ( ClientInfo != null ) {
foreach ( var a in ClientInfo ) {
if ( a != null ) {
writer.WriteTag ( 8, WireFormat.LengthDelimited );
// The same sizeCacheId is passed down, so nested KeyValue sizes are taken against the same token
// as the parent's.
writer.WriteMessage ( a, sizeCacheId );
}
}
}
}
/// <summary>
/// Reads headers until ReadHeader reports no more and dispatches on field number. A known field
/// with the wrong wire type throws ProtocolFormatException carrying its number and name. Unknown
/// numbers are skipped, so fields this class does not define do not stop reading. A scalar field
/// seen twice keeps the last value read.
/// </summary>
public void Deserialize ( ProtoBufReader reader ) {
int key;
WireFormat type;
while ( reader.ReadHeader ( out key, out type ) )
switch ( key ) {
case 1 : if ( type == WireFormat.LengthDelimited ) { GameId = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 1, "GameId" ); }
break;
case 2 : if ( type == WireFormat.LengthDelimited ) { ConnectionId = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 2, "ConnectionId" ); }
break;
case 3 : if ( type == WireFormat.LengthDelimited ) { UserId = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 3, "UserId" ); }
break;
case 4 : if ( type == WireFormat.LengthDelimited ) { Auth = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 4, "Auth" ); }
break;
case 5 : if ( type == WireFormat.LengthDelimited ) { PartnerId = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 5, "PartnerId" ); }
break;
case 6 : if ( type == WireFormat.LengthDelimited ) {
// The list is created on first use and then appended to, so deserializing into an object whose
// list is already set adds to the existing items instead of replacing them.
if ( playerInsightSegments == null ) playerInsightSegments = new List < string > ();
playerInsightSegments.Add ( reader.ReadString () );
} else { throw new ProtoBufErrors.ProtocolFormatException ( 6, "PlayerInsightSegments" ); }
break;
case 7 : if ( type == WireFormat.LengthDelimited ) { ClientAPI = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 7, "ClientAPI" ); }
break;
case 8 : if ( type == WireFormat.LengthDelimited ) {
if ( clientInfo == null ) clientInfo = new List < KeyValue > ();
clientInfo.Add ( reader.ReadMessage < KeyValue > ( new KeyValue () ) );
} else { throw new ProtoBufErrors.ProtocolFormatException ( 8, "ClientInfo" ); }
break;
default : reader.Skip ( key, type ); break;
}
}
/// <summary>
/// Returns the cached size when sizeCacheId is the same object as last time, compared by reference.
/// Callers need a fresh token per pass and must not change fields between sizing and writing under
/// one token, or the stale size comes back. Because cachedSizeId starts null, a null token on a new
/// instance returns 0 without measuring anything.
/// </summary>
public int CalculateSize ( object sizeCacheId ) {
if ( cachedSizeId == sizeCacheId )
return cachedSize;
int size = 0;
if ( GameId != null ) {
size += ProtoBufSize.GetTagSize ( 1 );
size += ProtoBufSize.GetStringSize ( gameId );
}
if ( ConnectionId != null ) {
size += ProtoBufSize.GetTagSize ( 2 );
size += ProtoBufSize.GetStringSize ( connectionId );
}
if ( UserId != null ) {
size += ProtoBufSize.GetTagSize ( 3 );
size += ProtoBufSize.GetStringSize ( userId );
}
if ( Auth != null ) {
size += ProtoBufSize.GetTagSize ( 4 );
size += ProtoBufSize.GetStringSize ( auth );
}
if ( PartnerId != null ) {
size += ProtoBufSize.GetTagSize ( 5 );
size += ProtoBufSize.GetStringSize ( partnerId );
}
// The Count check only skips an empty loop; an empty list adds nothing either way, which matches
// Serialize writing nothing for it.
if ( (object)PlayerInsightSegments != null && PlayerInsightSegments.Count > 0 ) {
foreach ( var a in PlayerInsightSegments ) {
if ( a != null ) {
size += ProtoBufSize.GetTagSize ( 6 ) + ProtoBufSize.GetStringSize ( a );
}
}
}
if ( ClientAPI != null ) {
size += ProtoBufSize.GetTagSize ( 7 );
size += ProtoBufSize.GetStringSize ( clientAPI );
}
if ( (object)ClientInfo != null && ClientInfo.Count > 0 ) {
foreach ( var a in ClientInfo ) {
if ( a != null ) {
size += ProtoBufSize.GetTagSize ( 8 ) + ProtoBufSize.GetMessageSize ( a, sizeCacheId );
}
}
}
// Token and result are stored only after all fields, nested messages included, are summed, so a
// later call with this token returns immediately.
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// Two-field message of optional strings, used as the repeated entries of ClientAuthContext and
/// ClientInsightState.
/// </summary>
public class KeyValue: IProtoBuf {
object cachedSizeId;
int cachedSize;
string key;
string value;
public string Key { get { return key; } set { key = value; } }
/// <summary>
/// The setter's implicit value parameter hides the field of the same name, hence this.value on the
/// left side.
/// </summary>
public string Value { get { return value; } set { this.value = value; } }
public void Serialize ( ProtoBufWriter writer, object sizeCacheId ) {
if ( Key != null ){
writer.WriteTag ( 1, WireFormat.LengthDelimited );
writer.WriteString ( key );
}
if ( Value != null ){
writer.WriteTag ( 2, WireFormat.LengthDelimited );
writer.WriteString ( value );
}
}
/// <summary>
/// The local key hides the key field, so inside this method key means the header's field number,
/// not the stored string.
/// </summary>
public void Deserialize ( ProtoBufReader reader ) {
int key;
WireFormat type;
while ( reader.ReadHeader ( out key, out type ) )
switch ( key ) {
case 1 : if ( type == WireFormat.LengthDelimited ) { Key = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 1, "Key" ); }
break;
case 2 : if ( type == WireFormat.LengthDelimited ) { Value = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 2, "Value" ); }
break;
default : reader.Skip ( key, type ); break;
}
}
/// <summary>
/// Same token cache as ClientAuthContext. For Key "ab" and Value null, only field 1 contributes its
/// tag size plus the string size; field 2 adds nothing.
/// </summary>
public int CalculateSize ( object sizeCacheId ) {
if ( cachedSizeId == sizeCacheId )
return cachedSize;
int size = 0;
if ( Key != null ) {
size += ProtoBufSize.GetTagSize ( 1 );
size += ProtoBufSize.GetStringSize ( key );
}
if ( Value != null ) {
size += ProtoBufSize.GetTagSize ( 2 );
size += ProtoBufSize.GetStringSize ( value );
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// Authentication reply message: four optional strings, a bool and a nested ClientInsightState,
/// numbered 1 to 6.
/// </summary>
public class authenticateOutput: IProtoBuf {
object cachedSizeId;
int cachedSize;
string token;
string userId;
bool showBranding;
string gameFSRedirectMap;
string partnerId;
ClientInsightState playerInsightState;
public string Token { get { return token; } set { token = value; } }
public string UserId { get { return userId; } set { userId = value; } }
public bool ShowBranding { get { return showBranding; } set { showBranding = value; } }
public string GameFSRedirectMap { get { return gameFSRedirectMap; } set { gameFSRedirectMap = value; } }
public string PartnerId { get { return partnerId; } set { partnerId = value; } }
public ClientInsightState PlayerInsightState { get { return playerInsightState; } set { playerInsightState = value; } }
public void Serialize ( ProtoBufWriter writer, object sizeCacheId ) {
if ( Token != null ){
writer.WriteTag ( 1, WireFormat.LengthDelimited );
writer.WriteString ( token );
}
if ( UserId != null ){
writer.WriteTag ( 2, WireFormat.LengthDelimited );
writer.WriteString ( userId );
}
// A false ShowBranding is not written, so a reader cannot tell false from absent; both leave the
// field false. When true the tag is (3 << 3) | 0 = 24, the varint wire type.
if ( ShowBranding != false ){
writer.WriteTag ( 3, WireFormat.Varint );
writer.WriteBool ( showBranding );
}
if ( GameFSRedirectMap != null ){
writer.WriteTag ( 4, WireFormat.LengthDelimited );
writer.WriteString ( gameFSRedirectMap );
}
if ( PartnerId != null ){
writer.WriteTag ( 5, WireFormat.LengthDelimited );
writer.WriteString ( partnerId );
}
// The nested message is written once as a length-delimited field. Deserialize assigns a newly read
// object each time field 6 appears, so a repeated field 6 replaces rather than merges.
if ( PlayerInsightState != null ){
writer.WriteTag ( 6, WireFormat.LengthDelimited );
writer.WriteMessage ( playerInsightState, sizeCacheId );
}
}
public void Deserialize ( ProtoBufReader reader ) {
int key;
WireFormat type;
while ( reader.ReadHeader ( out key, out type ) )
switch ( key ) {
case 1 : if ( type == WireFormat.LengthDelimited ) { Token = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 1, "Token" ); }
break;
case 2 : if ( type == WireFormat.LengthDelimited ) { UserId = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 2, "UserId" ); }
break;
// Only the varint wire type is accepted for this bool; any other type on field 3 throws.
case 3 : if ( type == WireFormat.Varint ) { ShowBranding = reader.ReadBool (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 3, "ShowBranding" ); }
break;
case 4 : if ( type == WireFormat.LengthDelimited ) { GameFSRedirectMap = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 4, "GameFSRedirectMap" ); }
break;
case 5 : if ( type == WireFormat.LengthDelimited ) { PartnerId = reader.ReadString (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 5, "PartnerId" ); }
break;
case 6 : if ( type == WireFormat.LengthDelimited ) {
PlayerInsightState = reader.ReadMessage < ClientInsightState > ( new ClientInsightState () ); } else { throw new ProtoBufErrors.ProtocolFormatException ( 6, "PlayerInsightState" ); }
break;
default : reader.Skip ( key, type ); break;
}
}
public int CalculateSize ( object sizeCacheId ) {
if ( cachedSizeId == sizeCacheId )
return cachedSize;
int size = 0;
if ( Token != null ) {
size += ProtoBufSize.GetTagSize ( 1 );
size += ProtoBufSize.GetStringSize ( token );
}
if ( UserId != null ) {
size += ProtoBufSize.GetTagSize ( 2 );
size += ProtoBufSize.GetStringSize ( userId );
}
// Mirrors Serialize: sizing must skip exactly the fields Serialize skips, or the computed size and
// the written bytes disagree.
if ( ShowBranding != false ) {
size += ProtoBufSize.GetTagSize ( 3 );
size += ProtoBufSize.GetBoolSize ( showBranding );
}
if ( GameFSRedirectMap != null ) {
size += ProtoBufSize.GetTagSize ( 4 );
size += ProtoBufSize.GetStringSize ( gameFSRedirectMap );
}
if ( PartnerId != null ) {
size += ProtoBufSize.GetTagSize ( 5 );
size += ProtoBufSize.GetStringSize ( partnerId );
}
if ( PlayerInsightState != null ) {
size += ProtoBufSize.GetTagSize ( 6 ) + ProtoBufSize.GetMessageSize ( playerInsightState, sizeCacheId );
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
/// <summary>
/// Holds an int count at field 1 and a repeated list of KeyValue segments at field 2.
/// </summary>
public class ClientInsightState: IProtoBuf {
object cachedSizeId;
int cachedSize;
int playersOnline;
List < KeyValue > segments;
public int PlayersOnline { get { return playersOnline; } set { playersOnline = value; } }
public List < KeyValue > Segments { get { return segments; } set { segments = value; } }
public void Serialize ( ProtoBufWriter writer, object sizeCacheId ) {
// Zero is the int default and is omitted, so a count of 0 and an absent field read back the same.
if ( PlayersOnline != default ( int )){
writer.WriteTag ( 1, WireFormat.Varint );
writer.WriteInt32 ( playersOnline );
}
if ( Segments != null ) {
foreach ( var a in Segments ) {
if ( a != null ) {
writer.WriteTag ( 2, WireFormat.LengthDelimited );
writer.WriteMessage ( a, sizeCacheId );
}
}
}
}
public void Deserialize ( ProtoBufReader reader ) {
int key;
WireFormat type;
while ( reader.ReadHeader ( out key, out type ) )
switch ( key ) {
case 1 : if ( type == WireFormat.Varint ) { PlayersOnline = reader.ReadInt32 (); } else { throw new ProtoBufErrors.ProtocolFormatException ( 1, "PlayersOnline" ); }
break;
case 2 : if ( type == WireFormat.LengthDelimited ) {
// Created on first use and appended to, as in ClientAuthContext, so field-2 entries accumulate in
// arrival order.
if ( segments == null ) segments = new List < KeyValue > ();
segments.Add ( reader.ReadMessage < KeyValue > ( new KeyValue () ) );
} else { throw new ProtoBufErrors.ProtocolFormatException ( 2, "Segments" ); }
break;
default : reader.Skip ( key, type ); break;
}
}
public int CalculateSize ( object sizeCacheId ) {
if ( cachedSizeId == sizeCacheId )
return cachedSize;
int size = 0;
// Same zero test as Serialize, which keeps the computed size aligned with what is written.
if ( PlayersOnline != default ( int )) {
size += ProtoBufSize.GetTagSize ( 1 );
size += ProtoBufSize.GetInt32Size ( playersOnline );
}
if ( (object)Segments != null && Segments.Count > 0 ) {
foreach ( var a in Segments ) {
if ( a != null ) {
size += ProtoBufSize.GetTagSize ( 2 ) + ProtoBufSize.GetMessageSize ( a, sizeCacheId );
}
}
}
cachedSizeId = sizeCacheId;
cachedSize = size;
return size;
}
}
public partial class ErrorSerializable: IProtoBuf {
object cachedSizeId;
int cachedSize;
int errorCode;
string message;
/// <summary>
/// Held as a plain int; GetError casts it to the ErrorCode enum after reading the stream.
/// </summary>
public int ErrorCode { get { return errorCode; } set { errorCode = value; } }
public string Message { get { return message; } set { message = value; } }
/// <summary>
/// Writes the code as varint field 1 and the message as length-delimited field 2, omitting a zero
/// code and a null message; GetError reads these same two values back.
/// </summary>
public void Serialize ( ProtoBufWriter writer, object sizeCacheId ) {
if ( ErrorCode != default ( int )){
writer.WriteTag ( 1, WireFormat.Varint );
writer.WriteInt32 ( errorCode );
}
if ( Message != null ){
writer.WriteTag ( 2, WireFormat.LengthDelimited );
writer.WriteString ( message );
}
}
}
}}

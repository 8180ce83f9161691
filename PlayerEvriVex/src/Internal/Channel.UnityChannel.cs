/*
 * Sends protobuf-encoded calls over HTTP by posting the serialized arguments to the endpoint URL
 * followed by the method number. Each call runs as a coroutine, so the main loop keeps running
 * while the request is in flight. When a response arrives, readHeader reads its leading bytes,
 * which may update the player token kept in the shared headers dictionary. The rest of the body is
 * then decoded either as the output message or as an error, and passed to the matching callback.
 * The blocking Call overload always throws, so only the callback form can be used.
 */
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using PlayerEvriVex;

namespace PlayerEvriVex.Internal
{

 	public abstract partial class Channel
	{
		/// <summary>
		/// Unity channel. Each request is a coroutine queued onto RequestRunner. The player token
		/// travels in the headers dictionary and is refreshed from every response header that
		/// carries one.
		/// </summary>
		public class UnityChannel : Channel
		{
			/// <summary>
			/// Sent with every request: a fixed host entry set by the constructor, plus the player
			/// token once one is assigned.
			/// </summary>
			private Dictionary<string,string> headers=new Dictionary<string,string>();
			public UnityChannel(string endpointUrl)
			{
				this.endpointUrl=endpointUrl;
				headers["host"]="api.playerio.com";
			}
			public override string PlayerToken
			{
				get
				{
					return headers["playertoken"];
				}
				set
				{
					headers["playertoken"]=value;
				}
			}
			/// <summary>
			/// Serializes the arguments and builds the request. An empty serialization is replaced
			/// by a one-byte body, so the request always carries a non-empty body. Exceptions are
			/// logged and rethrown.
			/// </summary>
			WWW getRequest<A>(int method,IProtobufMessage args)
			{
				try
				{
					byte[] bytes=ProtobufSerializer.Serialize(args);
					// For method 540 and endpoint E, the URL becomes E/540.
					return new WWW(endpointUrl+"/"+method,bytes.Length>0?bytes:new byte[1],headers);
				}
				catch(System.Exception e)
				{
					Debug.LogError(e.ToString());
					throw;
				}
			}
			public override O Call<A,O,E>(int method,A args)
			{
				throw new PlayerIOError(ErrorCode.GeneralError,"Synchronous calls are not support with Unity3D, because they would stall the entire unity runtime");
			}
			public override void Call<A,O,E>(int method,A args,Callback<O> success,Callback<E> error)
			{
				RequestRunner.Enqueue(call<A,O,E>(method,args,success,error));
			}
			IEnumerator call<A,O,E>(int method,A args,Callback<O> success,Callback<E> error)where O:IProtobufMessage,new()where A:IProtobufMessage,new()where E:System.Exception
			{
				WWW www=getRequest<A>(method,args);
				// Suspends the coroutine until the request completes.
				yield return www;
				// Tracks whether a callback has already been reached, so the catch block does not
				// report a second error after a result was delivered.
				bool delivered=www.error!=null;
				try
				{
					if(www.error==null)
					{
						using(MemoryStream responseStream=new MemoryStream(www.bytes))
						{
							// readHeader consumes the token and status bytes and leaves the stream
							// at the payload. True means the payload is the output message; false
							// means it is an error message.
							if(readHeader(responseStream))
							{
								O result=ProtobufSerializer.Deserialize<O>(responseStream);
								delivered=true;
								if(success!=null)success(result);
							}
							else
							{
								E err=Channel.GetError<E>(responseStream);
								delivered=true;
								if(error!=null)error(err);
							}
						}	
					}
					else if(error!=null)error(new PlayerIOError(ErrorCode.NetworkIssue,www.error)as E);
					else Debug.LogError(new PlayerIOError(ErrorCode.GeneralError,www.error));
				}
				catch(System.Exception e)
				{
					Debug.LogError(e.ToString());
					// The error callback is called only if nothing was delivered yet. That call is
					// wrapped, so an exception from the handler itself is only logged.
					if(!delivered&&error!=null)
					{
						try
						{
							error(new PlayerIOError(ErrorCode.GeneralError,e.Message)as E);
						}
						catch(System.Exception inner)
						{
							Debug.LogError(inner.ToString());
						}
					}
				}
			}
			/// <summary>
			/// Response layout: one byte that is 1 when a token follows, then a two-byte big-endian
			/// length, then that many UTF-8 bytes, then one status byte that is 1 for success. For
			/// example, bytes 1, 0, 3, then three token bytes, then 1 set a three-byte token and
			/// return true.
			/// </summary>
			bool readHeader(Stream responseStream)
			{
				bool playerTokenExists=responseStream.ReadByte()==1;
				if(playerTokenExists)
				{
					ushort length=(ushort)(responseStream.ReadByte()<<8|responseStream.ReadByte());
					byte[] buffer=new byte[length];
					responseStream.Read(buffer, 0, buffer.Length);
					PlayerToken=System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length);
				}
				
				return responseStream.ReadByte()==1;
			}
		}
  }
}

/*
 * Defines message bodies exchanged between players: a player status, a rigidbody snapshot with
 * input, status and hit points, and a plain string. Each one implements ISerializable.
 * GetObjectData writes the fields under short keys, and the matching SerializationInfo constructor
 * reads the same keys back, so a key renamed on one side must be renamed on the other, or
 * deserialization fails.
 */
using System;
using System.Text;

using UnityEngine;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;

[Serializable]
public	class MultiplayMessageBodyTypePlayerStatus : ISerializable, IMultiplayMessageBodyType
{
	public	string	PlayerId;
	public	int		HP;
	public	int		Damage;
	
	public	MultiplayMessageBodyTypePlayerStatus( string playerId, int hp, int damage )
	{
		PlayerId = playerId;
		HP = hp;
		Damage = damage;
	}

	public	MultiplayMessageBodyTypePlayerStatus(SerializationInfo info, StreamingContext ctxt)
	{
		// Reads the keys written by GetObjectData below. GetString and GetInt32 throw if a key is
		// missing.
		PlayerId	= info.GetString("p");
		HP			= info.GetInt32("h");
		Damage		= info.GetInt32("d");
	}
	
	public	void GetObjectData(SerializationInfo info, StreamingContext ctxt)	
	{
		info.AddValue("p",PlayerId);
		info.AddValue("h", HP);
		info.AddValue("d", Damage);
	}
}

[Serializable]
public	class MultiplayMessageBodyTypeRigidboyTransform : ISerializable, IMultiplayMessageBodyType
{
	/// <summary>
	/// The fields are position, rotation, velocity, angular velocity, an input vector, a status
	/// code and hit points. Any field a constructor leaves unset keeps the default shown here and
	/// is still serialized.
	/// </summary>
	public	Vector3		p = Vector3.zero;
	public	Quaternion	r = Quaternion.identity;
	public	Vector3		v = Vector3.zero;
	public	Vector3		av = Vector3.zero;
	
	public	Vector2		ia = Vector2.zero;
	
	public	int			st = 0;
	public	int			hp = 0;
	
	public	MultiplayMessageBodyTypeRigidboyTransform( Transform t )
	{
		p = t.position;
		r = t.rotation;
		// Requires a Rigidbody on the transform. Without one, GetComponent returns null and
		// reading velocity throws.
		v = t.GetComponent<Rigidbody>().velocity;
		av = t.GetComponent<Rigidbody>().angularVelocity;
	}
	
	public	MultiplayMessageBodyTypeRigidboyTransform( Transform t, Vector2 input, int status, int h  )
	{
		p = t.position;
		r = t.rotation;
		v = t.GetComponent<Rigidbody>().velocity;
		av = t.GetComponent<Rigidbody>().angularVelocity;
		ia = input;
		st = status;
		hp = h;
	}
	
	public	MultiplayMessageBodyTypeRigidboyTransform( Vector3 pos, Quaternion rot, Vector3 vel, Vector3 avel )
	{
		p = pos;
		r = rot;
		v = vel;
		av = avel;
	}
	
	public	MultiplayMessageBodyTypeRigidboyTransform( Vector3 pos, Quaternion rot, Vector3 vel, Vector3 avel , Vector2 input )
	{
		p = pos;
		r = rot;
		v = vel;
		av = avel;
		ia = input;
	}
	
	public	MultiplayMessageBodyTypeRigidboyTransform( Vector3 pos, Quaternion rot, Vector3 vel, Vector3 avel , Vector2 input , int status )
	{
		p = pos;
		r = rot;
		v = vel;
		av = avel;
		ia = input;
		st = status;
	}
	
	public	MultiplayMessageBodyTypeRigidboyTransform(SerializationInfo info, StreamingContext ctxt)
	{
		p = (Vector3)info.GetValue("p", typeof(Vector3));
		r = (Quaternion)info.GetValue("r", typeof(Quaternion));
		v = (Vector3)info.GetValue("v", typeof(Vector3));
		av = (Vector3)info.GetValue("av", typeof(Vector3));
		
		ia = (Vector2)info.GetValue("ia",typeof(Vector2));
		
		st		= info.GetInt32("st");
		// The hit points travel under the key "h", not "hp", and must match GetObjectData.
		hp		= info.GetInt32("h");
	}
	
	public	void GetObjectData(SerializationInfo info, StreamingContext ctxt)	
	{
		info.AddValue("p",p);
		info.AddValue("r",r);
		info.AddValue("v",v);
		info.AddValue("av",av);
		
		info.AddValue("ia",ia);
		
		info.AddValue("st",st);
		info.AddValue("h",hp);
	}
}

[Serializable]
public	class MultiplayMessageBodyTypeString : ISerializable, IMultiplayMessageBodyType
{
	public	string		s;

	public	MultiplayMessageBodyTypeString( string value )
	{
		s = value;
	}

	public	MultiplayMessageBodyTypeString(SerializationInfo info, StreamingContext ctxt)
	{
		s = info.GetString("s");
	}
	
	public	void GetObjectData(SerializationInfo info, StreamingContext ctxt)	
	{
		info.AddValue("s", s);
	}
}

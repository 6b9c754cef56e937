using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Facebook.MiniJSON;

// 通信の共通処理

namespace NetworkHelper
{
	public static class Utility
	{
		// Argsの各フィールドをフォームにして送信する（配列はJSONの文字列）
		public static GameServer.Connection Connect( string method, string api, object args, float timeout, string url )
		{
			var form = new StringBuilder();
			foreach( var field in args.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance ) )
			{
				if( form.Length > 0 )
					form.Append( '&' );
				form.Append( Uri.EscapeDataString( field.Name ) ).Append( '=' ).Append( Uri.EscapeDataString( FormValue( field.GetValue( args ) ) ) );
			}

			var con = new GameServer.Connection();
			con.Connect( method, api, Encoding.UTF8.GetBytes( form.ToString() ), url, timeout );
			con.Send();
			return con;
		}

		static string FormValue( object value )
		{
			if( value == null )
				return "";
			if( value is string )
				return ( string )value;
			if( value is IEnumerable )
				return Json.Serialize( ToJsonObject( value ) );
			return Convert.ToString( value, CultureInfo.InvariantCulture );
		}

		static object ToJsonObject( object value )
		{
			if( value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum )
				return value;
			if( value is IEnumerable )
			{
				var list = new List<object>();
				foreach( var item in ( IEnumerable )value )
					list.Add( ToJsonObject( item ) );
				return list;
			}
			var fields = new Dictionary<string, object>();
			foreach( var field in value.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance ) )
				fields[field.Name] = ToJsonObject( field.GetValue( value ) );
			return fields;
		}

		// レスポンスのJSONからレスポンスクラスを作る（フィールド名がキー）
		public static T UnpackResponse<T>( GameServer.Connection con )
		{
			var fields = Json.Deserialize( con.responseText ) as Dictionary<string, object>;
			if( fields == null )
				throw new FormatException( "GameServer response is not a JSON object" );
			return ( T )FromJsonObject( fields, typeof( T ) );
		}

		static object FromJsonObject( object value, Type type )
		{
			if( value == null )
				return type.IsValueType ? Activator.CreateInstance( type ) : null;
			if( type.IsArray )
			{
				var list = ( List<object> )value;
				var array = Array.CreateInstance( type.GetElementType(), list.Count );
				for( int i = 0; i < list.Count; i++ )
					array.SetValue( FromJsonObject( list[i], type.GetElementType() ), i );
				return array;
			}
			var fields = value as Dictionary<string, object>;
			if( fields != null )
			{
				var obj = Activator.CreateInstance( type );
				foreach( var field in type.GetFields( BindingFlags.Public | BindingFlags.Instance ) )
				{
					object fieldValue;
					if( fields.TryGetValue( field.Name, out fieldValue ) )
						field.SetValue( obj, FromJsonObject( fieldValue, field.FieldType ) );
				}
				return obj;
			}
			if( type.IsEnum )
				return Enum.ToObject( type, value );
			return Convert.ChangeType( value, type, CultureInfo.InvariantCulture );
		}

		// SHA1のハッシュ（16進小文字）
		public static string HashSHA1( string text )
		{
			using( var sha1 = SHA1.Create() )
			{
				var hash = sha1.ComputeHash( Encoding.UTF8.GetBytes( text ) );
				var builder = new StringBuilder();
				foreach( var b in hash )
					builder.Append( b.ToString( "x2" ) );
				return builder.ToString();
			}
		}
	}
}

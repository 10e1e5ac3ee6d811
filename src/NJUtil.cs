/*
 * Static helpers used across the game. They pack values into GameEvent objects and hand them to
 * GameEventSubject, wrap Unity PlayerPrefs behind the PlayerPrefsKey enum, and derive positions
 * and reference UI heights from transforms and the current resolution. They also store and resolve
 * the game language, encrypt strings with a password, pick platform IDs from table rows and update
 * UI labels. Most members are thin wrappers around one Unity or game call. The event senders share
 * one pattern: payload values are written in argument order, so a receiver must read them back in
 * that same order.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

public static class NJUtil
{
	#region GameEvent(HelperGameEvent)
	/// <summary>
	/// Attaches the callback, writes each extra argument in array order, then returns whatever
	/// GameEventSubject.Subject reports for the event. Calls with a single object or a PrefabName
	/// also land here, with a null callback.
	/// </summary>
	public static bool SendGameEvent(GameEventType in_geType, System.Action in_Callback, params System.Object[] in_objectArray)
	{
		GameEvent geTemp = new GameEvent(in_geType);
		geTemp.Callback = in_Callback;
		for (int i = 0; i < in_objectArray.Length; ++i)
		{
			geTemp.Write(in_objectArray[i]);
		}

		return GameEventSubject.Subject(geTemp);
	}

	/// <summary>
	/// Writes the element count before the elements, so a receiver reads the count first and then
	/// that many items. A list [a, b] goes out as 2, a, b, and an empty list sends only 0.
	/// </summary>
	public static bool SendGameEvent_List_Template<T>(GameEventType in_geType, List<T> in_list)
	{
		GameEvent geTemp = new GameEvent(in_geType);
		geTemp.Write(in_list.Count);
		for (int i = 0; i < in_list.Count; ++i)
		{
			geTemp.Write(in_list[i]);
		}

		return GameEventSubject.Subject(geTemp);
	}

	/// <summary>
	/// Attaches a whole list of callbacks instead of a single one, then writes the extra arguments
	/// in order.
	/// </summary>
	public static bool SendGameEvent_List(GameEventType in_geType, string in_strClassName, string in_strNameMethod_Log, List<System.Action> in_Callback_List, params System.Object[] in_objectArray)
	{
		GameEvent geTemp = new GameEvent(in_geType);
		geTemp.Callback_List = in_Callback_List;

		for (int i = 0; i < in_objectArray.Length; ++i)
		{
			geTemp.Write(in_objectArray[i]);
		}

		return GameEventSubject.Subject(geTemp);
	}

	/// <summary>
	/// Builds the event through the two-argument constructor with false and passes true as the
	/// second Subject argument. The callback-only overload below passes false. These two are the
	/// only senders here that set that argument explicitly.
	/// </summary>
	public static bool SendGameEvent_Load(GameEventType in_geType)
	{
		return GameEventSubject.Subject(new GameEvent(in_geType, false), true);
	}

	/// <summary>
	/// A call with only an event type resolves here, so no payload is written.
	/// </summary>
	public static bool SendGameEvent(GameEventType in_geType, System.Action in_Callback = null)
	{
		return GameEventSubject.Subject(new GameEvent(in_geType, in_Callback, false), false);
	}

	public static bool SendGameEvent(GameEventType in_geType, System.Object param1)
	{
		// Passing null for the callback routes this into the params overload, which writes param1
		// as the only payload value.
		return SendGameEvent(in_geType, null, param1);
	}

	public static bool SendGameEvent(GameEventType in_geType, PrefabName prefabname)
	{
		return SendGameEvent(in_geType, null, prefabname);
	}

	public static bool SendGameEvent_NEW(GameEventType in_geType, params System.Object[] in_objectArray)
	{
		GameEvent geTemp = new GameEvent(in_geType);
		for (int i = 0; i < in_objectArray.Length; ++i)
		{
			geTemp.Write(in_objectArray[i]);
		}

		return GameEventSubject.Subject(geTemp);
	}

	public static bool SendGameEvent_Class<T>(GameEventType in_geType, T in_object, params System.Object[] in_objectArray)
	{
		// The class payload is written before any extra arguments, so receivers must read the
		// class first and the extra values after it.
		GameEvent geTemp = new GameEvent(in_geType);

		//class를 따로 분리한 함수를 이용해 bytes 변수를 이용해 전달해줌
		geTemp.WriteClass(in_object);

		//필요할 경우 다른 변수도 전달해 줌
		for (int i = 0; i < in_objectArray.Length; ++i)
		{
			geTemp.Write(in_objectArray[i]);
		}

		return GameEventSubject.Subject(geTemp);
	}

	public static bool SendGameEvent_Class_List<T>(GameEventType in_geType, List<System.Action> in_Callback_List, T in_object)
	{
		// Takes no extra arguments, so the event carries only the callback list and the class
		// payload.
		GameEvent geTemp = new GameEvent(in_geType);
		geTemp.Callback_List = in_Callback_List;

		//class를 따로 분리한 함수를 이용해 bytes 변수를 이용해 전달해줌
		geTemp.WriteClass(in_object);

		return GameEventSubject.Subject(geTemp);
	}

	public static bool SendGameEvent_GameObject(GameEventType in_geType, GameObject in_GameObject, params System.Object[] in_objectArray)
	{
		// Only the extra arguments enter the written payload, so a receiver takes the GameObject
		// from sender and starts its reads with the first extra argument.
		GameEvent geTemp = new GameEvent(in_geType);

		//클래스 대신 게임오브젝트를 sender에 넣어 전달함
		geTemp.sender = in_GameObject;

		//필요할 경우 다른 변수도 전달해 줌
		for (int i = 0; i < in_objectArray.Length; ++i)
		{
			geTemp.Write(in_objectArray[i]);
		}

		return GameEventSubject.Subject(geTemp);
	}
	#endregion

	#region PlayerPrefs(HelperPlayerPrefs)
	public static bool PlayerPrefs_HasKey(PlayerPrefsKey _key)
	{
		// Keys are stored under the enum member's name, so renaming a PlayerPrefsKey member leaves
		// values saved under the old name unreachable.
		return PlayerPrefs.HasKey(_key.ToString());
	}

	public static void PlayerPrefs_Set(PlayerPrefsKey _key, System.Object _value)
	{
		// Chooses the storage type from the runtime type. Float and double go to SetFloat, with a
		// double narrowed to float. Strings go to SetString. Everything else goes through
		// Convert.ToInt32, which stores true as 1 and false as 0. A null value throws at GetType.
		if (_value.GetType() == typeof(System.Single) || _value.GetType() == typeof(System.Double))
		{
			PlayerPrefs.SetFloat(_key.ToString(), System.Convert.ToSingle(_value));
		}
		else if (_value.GetType() == typeof(System.String))
		{
			PlayerPrefs.SetString(_key.ToString(), System.Convert.ToString(_value));
		}
		else
		{
			PlayerPrefs.SetInt(_key.ToString(), System.Convert.ToInt32(_value));
		}
	}

	public static bool PlayerPrefs_Get(PlayerPrefsKey _key, bool defaultValue)
	{
		// Each getter writes the default back when the key is missing. The first read therefore
		// creates the key, and later reads return the stored value even if a caller passes a
		// different default. Booleans are stored as ints, and any non-zero int reads back as true.
		if (PlayerPrefs.HasKey(_key.ToString()))
		{
			return PlayerPrefs.GetInt(_key.ToString()) == 0 ? false : true;
		}
		else
		{
			PlayerPrefs_Set(_key, defaultValue);
			return defaultValue;
		}
	}

	public static int PlayerPrefs_Get(PlayerPrefsKey _key, int defaultValue)
	{
		if (PlayerPrefs.HasKey(_key.ToString()))
		{
			return PlayerPrefs.GetInt(_key.ToString());
		}
		else
		{
			PlayerPrefs_Set(_key, defaultValue);
			return defaultValue;
		}
	}

	public static float PlayerPrefs_Get(PlayerPrefsKey _key, float defaultValue)
	{
		if (PlayerPrefs.HasKey(_key.ToString()))
		{
			return PlayerPrefs.GetFloat(_key.ToString());
		}
		else
		{
			PlayerPrefs_Set(_key, defaultValue);
			return defaultValue;
		}
	}

	public static string PlayerPrefs_Get(PlayerPrefsKey _key, string defaultValue)
	{
		// A null default throws inside PlayerPrefs_Set at GetType before anything is stored.
		if (PlayerPrefs.HasKey(_key.ToString()))
		{
			return PlayerPrefs.GetString(_key.ToString());
		}
		else
		{
			PlayerPrefs_Set(_key, defaultValue);
			return defaultValue;
		}
	}
	#endregion

	#region Utils
	public static string GetPrefab_Path(PrefabName _prefab)
	{
		// Builds the path from the enum member's name, so a member named Hero gives
		// "Prefabs/Hero".
		return string.Format("Prefabs/{0}", _prefab.ToString());
	}

	// 특정 객체의 Local 위치 알아내기
	public static Vector3 GetPosLocal(Transform in_Target)
	{
		// A null target yields Vector3.zero instead of throwing.
		if (in_Target == null)
		{
			return Vector3.zero;
		}
		Vector3 v3Return = in_Target.localPosition;

		// Walks up to the root, scaling the accumulated offset by each ancestor's localScale and
		// then adding that ancestor's localPosition. The root's scale is skipped because the inner
		// check needs a further parent, and rotations are not read. Example: a child at (1,0,0)
		// under a parent at (5,0,0) with scale 2, under a root at the origin, gives (1*2+5, 0, 0)
		// = (7,0,0).
		while (null != in_Target.parent)
		{
			in_Target = in_Target.parent.transform;

			if (null != in_Target.parent)
			{
				v3Return.x *= in_Target.localScale.x;
				v3Return.y *= in_Target.localScale.y;
				v3Return.z *= in_Target.localScale.z;
			}
			v3Return += in_Target.localPosition;
		}

		return v3Return;
	}

	// 특정 객체의 World 위치 알아내기
	public static Vector3 GetPosWorld(Transform in_Tartget)
	{
		Vector3 v3Return = in_Tartget.position;

		// Climbs to the nearest ancestor whose world position is not equal to Vector3.zero and
		// returns that position; Unity's == allows a tiny tolerance. A target not at zero returns
		// its own position. If every ancestor is at zero, the root's zero comes back.
		while (null != in_Tartget.parent && Vector3.zero == in_Tartget.position)
		{
			in_Tartget = in_Tartget.parent.transform;
			v3Return = in_Tartget.position;
		}

		return v3Return;
	}

	public static float GetScreenHeight()
	{
		// Returns a fixed reference height for the aspect ratio. The camera's aspect decides it
		// when GameManager.Instance is missing; otherwise the stored currentResolution does.
		float height = 0f;

		if (GameManager.Instance == null)
		{
			// Thresholds are checked in order, so each branch covers the range just above the
			// previous one. An aspect of 1.7778 gives 720, exactly 2.0 skips the 18:9 branch and
			// gives 622, and anything from 2.17 up falls back to 720.
			if (UICamera.mainCamera.aspect <= 1.34f)
			{ // 4:3
				height = 960f;
			}
			else if (UICamera.mainCamera.aspect <= 1.60f)
			{ // 16:10
				height = 800f;
			}
			else if (UICamera.mainCamera.aspect <= 1.78f)
			{ // 16:9
				height = 720f;
			}
			else if (UICamera.mainCamera.aspect < 2.00f)
			{ // 18:9
				height = 640f;
			}
			else if (UICamera.mainCamera.aspect < 2.06f)
			{ // 18.5:9
				height = 622f;
			}
			else if (UICamera.mainCamera.aspect < 2.17f)
			{ // 19.5:9
				height = 590f;
			}
			else
			{ // 16:9
				height = 720f;
			}
		}
		else
		{
			// A resolution type not listed here leaves the height at 0.
			switch (GameManager.Instance.currentResolution)
			{
				case ResolutionType.resolution_16v9: height = 720; break;
				case ResolutionType.resolution_4v3: height = 960; break;
				case ResolutionType.resolution_16v10: height = 800; break;
				case ResolutionType.resolution_18v9: height = 640; break;
				case ResolutionType.resolution_18_5v9: height = 622; break;
				case ResolutionType.resolution_19_5v9: height = 590; break;
			}
		}

		return height;
	}

	/// <summary>
	/// Extension method that acts only under the 4:3 resolution. It sets a uniform 0.75 scale on
	/// every UIAnchor under this transform, including inactive ones and one on the transform
	/// itself, replacing rather than multiplying the old scale. It needs GameManager.Instance to
	/// exist.
	/// </summary>
	public static void Resize4vs3(this Transform _transform)
	{
		if (GameManager.Instance.currentResolution == ResolutionType.resolution_4v3)
		{
			UIAnchor[] anchors = _transform.GetComponentsInChildren<UIAnchor>(true);
			for (int i = 0; i < anchors.Length; ++i)
			{
				Transform trans = anchors[i].transform;
				trans.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			}
		}
	}
	#endregion // Utils

	#region Localize (HelperLocalize)

	public static void SetCurrentLanguage(SystemLanguage _Lang)
	{
		// Keeps the runtime value and the saved preference in step; GetCurrentLanguage reads the
		// saved one first.
		DataManager.GetData.commonInfo.m_LangType = _Lang;
		PlayerPrefs.SetInt("Language", (int)_Lang);
	}

	public static SystemLanguage GetCurrentLanguage()
	{
		// A saved choice under the raw key "Language" wins over the value in commonInfo. This key
		// bypasses the PlayerPrefsKey helpers, and the stored int is cast straight back to the
		// enum.
		if (PlayerPrefs.HasKey("Language"))
		{
			return (SystemLanguage)PlayerPrefs.GetInt("Language");
		}
		else
		{
			return DataManager.GetData.commonInfo.m_LangType;
		}
	}

	public static SystemLanguage GetCaptionLanguage()
	{
		SystemLanguage _lang = SystemLanguage.Unknown;

		// Maps each of the twelve captioned languages to itself. Any other value, including
		// Unknown, falls back to English, so Japanese gives English.
		switch ( GetCurrentLanguage() )
		{
			case SystemLanguage.Korean:				_lang = SystemLanguage.Korean; break;
			case SystemLanguage.English:			_lang = SystemLanguage.English; break;
			case SystemLanguage.Spanish:			_lang = SystemLanguage.Spanish; break;
			case SystemLanguage.ChineseTraditional:	_lang = SystemLanguage.ChineseTraditional; break;
			case SystemLanguage.French:				_lang = SystemLanguage.French; break;
			case SystemLanguage.German:				_lang = SystemLanguage.German; break;
			case SystemLanguage.Portuguese:			_lang = SystemLanguage.Portuguese; break;
			case SystemLanguage.Indonesian:			_lang = SystemLanguage.Indonesian; break;
			case SystemLanguage.Thai:				_lang = SystemLanguage.Thai; break;
			case SystemLanguage.Vietnamese:			_lang = SystemLanguage.Vietnamese; break;
			case SystemLanguage.Russian:			_lang = SystemLanguage.Russian; break;
			case SystemLanguage.ChineseSimplified:	_lang = SystemLanguage.ChineseSimplified; break;

			default:								_lang = SystemLanguage.English; break;
		}

		return _lang;
	}
	#endregion // Localize

	#region Encrypt_Decode
	public static string EncryptString(string InputText, string Password)
	{
		// Encrypts the UTF-16 bytes of the text with Rijndael, using a key and IV derived from the
		// password, and returns the ciphertext as Base64. DecryptString reverses it only with the
		// same password.
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);
		// The salt is the ASCII digits of the password length, so a 12-character password gets the
		// two bytes of "12". Both methods derive it the same way.
		byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());

		PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);
		// The first 32 derived bytes become the key and the next 16 the IV. Both GetBytes calls
		// draw from one stream, so swapping their order changes both values and breaks decryption
		// of existing data.
		ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
		cryptoStream.Write(PlainText, 0, PlainText.Length);
		// FlushFinalBlock pads and writes the last block; reading the memory stream before it
		// would lose the tail of the ciphertext.
		cryptoStream.FlushFinalBlock();
		byte[] CipherBytes = memoryStream.ToArray();
		memoryStream.Close();
		cryptoStream.Close();

		string EncryptedData = Convert.ToBase64String(CipherBytes);
		return EncryptedData;
	}

	public static string DecryptString(string InputText, string Password)
	{
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		// Input that is not valid Base64 throws a FormatException here.
		byte[] EncryptedData = Convert.FromBase64String(InputText);
		byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());
		PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);
		ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

		MemoryStream memoryStream = new MemoryStream(EncryptedData);
		CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);
		// Padding makes the ciphertext at least as long as the plaintext, so a buffer of the
		// ciphertext's length is big enough. Only DecryptedCount bytes are decoded as UTF-16.
		byte[] PlainText = new byte[EncryptedData.Length];
		int DecryptedCount = cryptoStream.Read(PlainText, 0, PlainText.Length);
		memoryStream.Close();
		cryptoStream.Close();

		string DecryptedData = Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
		return DecryptedData;
	}
	#endregion // Encrypt_Decode

	#region TableCaption

	#region Achievement
	public static string GetAchievementCode(this TableContext_Achievement.Achievement_Node data)
	{
		// Returns the Android code on every platform.
		return data.android_code;
	}
	#endregion Achievement

	#region Shop

	public static string GetINAPPCode(this TableContext_Shop.InAPP_Node data)
	{
		// Only an iOS player uses ios_id. Android and every other platform, including the editor,
		// get android_id.
		if (Application.platform == RuntimePlatform.Android)
		{
			return data.android_id;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return data.ios_id;
		}
		else
		{
			return data.android_id;
		}
	}
	#endregion Shop
	#endregion TableCaption

	#region Text Extension

	public static void SetText(ref UILabel _label, string _text)
	{
		// 태그에 등록되어있는 모든 레이블이 텍스트 변환
		UILabel[] _labelList = _label.GetComponentsInChildren<UILabel>(true);
		// GetComponentsInChildren also returns the label on the object itself and, with true,
		// inactive children, so the passed label and every UILabel below it get the same text.
		for (int i = 0; i < _labelList.Length; i++)
		{
			_labelList[i].text = _text;
		}
	}

	public static DateTime GetTime()
	{
		// Returns UTC, not local time.
		return DateTime.UtcNow;
	}
	#endregion //Text Extenstion

	#region Tag_Extension

	public static bool CompareTag(this Collider col, TagNames _tag)
	{
		// Compares against the enum member's name, so each TagNames member must match a Unity tag
		// spelled exactly the same.
		return col.CompareTag(_tag.ToString());
	}
	#endregion //Tag

	public static string GetLevel()
	{
		return DataManager.GetData.commonInfo.GET_PlayerLevel();
	}

	public static string GetLevel(int _cityindex)
	{
		// This overload reads no player data. It looks up the city row for the index and returns
		// TableManager's caption for that row's city_name.
		return MonoSingleton<TableManager>.Instance.GetCaption(DataManager.GetData.commonInfo.GetCityTable(_cityindex).city_name);
	}
}

using UnityEngine;
using System;

/// <summary>
/// Holds a per-install player ID and a session counter backed by PlayerPrefs. The caches live in
/// this struct value, so copies keep separate caches.
/// </summary>
public struct PersistantPrefKeys
{
	string userTraceGuidCache;
	int sessionSeqIdCache;

	static string USER_TRACE_GUID_PLAYER_PREF_KEY = "userTraceGuid";
	public static string SESSION_SEQ_ID_PREF_KEY = "sessionSeqId";

	/// <summary>
	/// In case of user remove app, it will change. When update app, it should not be changed
	/// </summary>
	public string userTraceGuid
	{
		get
		{
			// The first read creates and persists the ID. Every later read uses PlayerPrefs, so
			// the ID only changes if prefs are cleared.
			if (string.IsNullOrEmpty(userTraceGuidCache))
			{
				if (PlayerPrefs.HasKey(USER_TRACE_GUID_PLAYER_PREF_KEY))
				{
					userTraceGuidCache = PlayerPrefs.GetString(USER_TRACE_GUID_PLAYER_PREF_KEY);
				}
				else
				{
					userTraceGuidCache = Guid.NewGuid().ToString();
					PlayerPrefs.SetString(USER_TRACE_GUID_PLAYER_PREF_KEY, userTraceGuidCache);
					PlayerPrefs.Save();
				}
			}
			return userTraceGuidCache;
		}
	}

	/// <summary>
	/// A sequential number in which the game was executed
	/// </summary>
	public int sessionSeqId
	{
		get
		{
			// The counter is incremented once per cache lifetime, and a zero cache means it has
			// not been read yet. For example, a stored 7 gives 8, which is saved back.
			if (sessionSeqIdCache <= 0)
			{
				if (PlayerPrefs.HasKey(SESSION_SEQ_ID_PREF_KEY))
				{
					sessionSeqIdCache = PlayerPrefs.GetInt(SESSION_SEQ_ID_PREF_KEY);
					++sessionSeqIdCache;
				}
				else
				{
					sessionSeqIdCache = 1;
				}
				// The value is saved straight away so that the next launch continues from this
				// number even after a crash.
				PlayerPrefs.SetInt(SESSION_SEQ_ID_PREF_KEY, sessionSeqIdCache);
				PlayerPrefs.Save();
			}
			return sessionSeqIdCache;
		}
	}
}

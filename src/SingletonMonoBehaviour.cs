using UnityEngine;

/// <summary>
/// Base of the managers that live through the whole game. The instance is found on first use, so
/// callers may reach it before its own Awake has run.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_singleton;

	public static T singleton
	{
		get
		{
			if ( m_singleton == null )
			{
				m_singleton = FindObjectOfType( typeof( T ) ) as T;
			}
			return m_singleton;
		}
	}

	/// <summary>
	/// The first instance is kept across level loads; one that a later level brings along is
	/// destroyed with its object.
	/// </summary>
	protected virtual void Awake ()
	{
		if ( singleton != null && singleton != this )
		{
			Destroy( gameObject );
			return;
		}
		m_singleton = this as T;
		DontDestroyOnLoad( gameObject );
	}
}
